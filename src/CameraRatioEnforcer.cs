using UnityEngine;

/// <summary>
/// Keeps a camera's rect, moved by an offset.
/// </summary>
public class CameraRatioEnforcer : MonoBehaviour
{
    /// <summary>
    /// Moves the camera's rect to the offset.
    /// </summary>
    public Vector2 Offset
    {
        set
        {
            Rect r = camera.rect;
            r.x = value.x;
            r.y = value.y;
            camera.rect = r;
        }
    }
}
