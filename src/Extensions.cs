using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Extension methods for saving values as XML and picking from lists.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Reads the next element as a T, written by Write.
    /// </summary>
    public static T Read<T>(this XmlReader reader)
    {
        return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
    }

    /// <summary>
    /// Writes a value as one element.
    /// </summary>
    public static void Write<T>(this XmlWriter writer, T value)
    {
        var ns = new XmlSerializerNamespaces();
        ns.Add(string.Empty, string.Empty);
        new XmlSerializer(typeof(T)).Serialize(writer, value, ns);
    }

    /// <summary>
    /// A random element, or the default of T when there is none.
    /// </summary>
    public static T FromArray<T>(this IEnumerable<T> source)
    {
        var list = source.ToList();
        return 0 == list.Count ? default(T) : list[MyRandom.Range(0, list.Count)];
    }
}
