/// <summary>
/// A sheet of images; the art is blank here.
/// </summary>
[System.Serializable]
public class TextureAtlas
{
}
