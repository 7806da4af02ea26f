/*
 * Serializable record for one named texture animation: its frame count, rate and frame indices.
 */
using UnityEngine;

[System.Serializable]
public class TextureAnimationEntry
{
    public string Name;
    public int NumFrames;
    public float FrameRate;
    public int[] Frames;

    public float Length { get { return NumFrames * FrameRate; } }
}
