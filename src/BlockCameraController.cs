/*
 * Keeps this camera a zoomable distance behind the active player, facing the same way, and turns
 * its child light on only while this camera renders.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class BlockCameraController : MonoBehaviour
{
    /// <summary>
    /// Distance behind the player outside battle; Update eases m_offset toward it.
    /// </summary>
    public float Offset = 0.5f;
    public float BattleOffset = 0.5f;
    public float ZoomSpeed = 1f;
    public Vector3 FixedOffset = Vector3.zero;
    private Transform m_player;
    /// <summary>
    /// The distance actually used; it starts at Offset in Start and is eased every frame.
    /// </summary>
    private float m_offset;

    public Transform Player
    {
        get { return m_player; }
        set
        {
            m_player = value;
            if (null != Player)
            {
                // Moves back m_offset units along the player's forward axis, then adds
                // FixedOffset; e.g. a player at (3,0,4) facing +Z with m_offset 0.5 puts the
                // camera at (3,0,3.5) plus FixedOffset.
                transform.position = Player.position - (Player.forward * m_offset) + FixedOffset;
                transform.rotation = Player.rotation;
            }
        }
    }

	// Use this for initialization
	void Start ()
	{
        m_offset = Offset;
	}

    void OnPreRender()
    {
        // The light is on only between this camera's pre-render and post-render, so other cameras
        // render without it.
        transform.GetChild(0).light.enabled = true;
    }

    void OnPostRender()
    {
        transform.GetChild(0).light.enabled = false;
    }

	void Update ()
	{
        if (Game.CurrentMode != GameMode.Adventure)
            return;

        if (null == Player && null != Dungeon.Instance)
        {
            Player = Dungeon.Instance.GetActivePlayer();
        }

        // Zoom.
        if (TurnManager.Instance.Mode == TurnManager.TurnModes.Battle)
        {
            // Eases by a frame-dependent factor; with ZoomSpeed 1 and 0.02 s frames the factor is
            // 0.02, so an offset of 0.5 heading for 1.5 becomes 0.52.
            m_offset = Mathf.Lerp(m_offset, BattleOffset, Mathf.Clamp01(Time.deltaTime * ZoomSpeed));
        }
        else
        {
            m_offset = Mathf.Lerp(m_offset, Offset, Mathf.Clamp01(Time.deltaTime * ZoomSpeed));
        }

        // Reassigning runs the setter, which repositions the camera with the new m_offset.
        Player = Player; // Update position

        if (Dungeon.Instance)
        {
            transform.FindChild("Light").light.intensity = 1.0f;
            transform.FindChild("Light").light.range = Dungeon.Instance.Style.Environment.AmbientLight + 1.5f;
        }
	}
}
