/*
 * Shakes by adding a vertical offset to the position every frame for Duration seconds after
 * ShakeCamera.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
    public float Magnitude;
    public float Frequency;
    public float Duration;
    public float StartTime = float.MinValue;
    
    void Start () 
    {
        StartTime = float.MinValue;
    }
    
    public void ShakeCamera(float duration)
    {
        Duration = duration;
        StartTime = Time.time;
    }
    
    public void ShakeCamera(float magnitude, float frequency, float duration)
    {
        Magnitude = magnitude;
        Frequency = frequency;
        Duration = duration;
        StartTime = Time.time;
    }
    
    void Update () 
    {
        float t = Time.time - StartTime;

        if (t < Duration) 
        {
            // The rounded sine is -1, 0 or 1, so each frame moves by that times Magnitude, and the
            // offsets accumulate.
            Vector3 v = new Vector3(0, Mathf.Round(Mathf.Sin(Frequency * Time.time)) * Magnitude, 0);
            transform.position += v;
        } 
        else 
        {
            Duration = 0.0f;
        }
    }
}
