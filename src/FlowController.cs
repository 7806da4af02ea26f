using UnityEngine;

/// <summary>
/// The game's one controller of settings and shared art.
/// </summary>
public class FlowController : MonoBehaviour
{
    /// <summary>
    /// The one instance.
    /// </summary>
    public static FlowController Instance { get; private set; }

    /// <summary>
    /// Movement speed factor.
    /// </summary>
    public static float MovementSpeed = 1;

    /// <summary>
    /// Sound volume, 0 to 1.
    /// </summary>
    public static float SoundVolume = 1;

    /// <summary>
    /// The icons of the world's buildings.
    /// </summary>
    public AnimatedTextureAtlas WorldTextures;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The adventure's turns run only while the game is in the dungeon.
    /// </summary>
    void GameModeChanged()
    {
        if (TurnManager.Instance)
        {
            TurnManager.Instance.enabled = GameMode.Adventure == Game.CurrentMode;
        }
    }
}
