/*
 * Extends a texture atlas with a serializable list of named animations, looked up by exact name;
 * an unknown name gives index -1 or null.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedTextureAtlas : TextureAtlas
{
	public TextureAnimationEntry[] Animations;

    public int FindAnimationIndex(string name)
    {
    	return System.Array.FindIndex(Animations, (TextureAnimationEntry e)  => e.Name == name);
    }

    public TextureAnimationEntry FindAnimation(string name)
    {
        int index = FindAnimationIndex(name);
        if (index != -1)
        {
            return Animations[index];
        }
        return null;
    }
}
