using UnityEngine;

/// <summary>
/// Keeps a camera's rect, moved by an offset.
/// </summary>
public class CameraRatioEnforcer : MonoBehaviour
{
    public Vector2 Offset;
}
