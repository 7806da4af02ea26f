/// <summary>
/// A button's caption, tooltip and icon.
/// </summary>
public class ButtonInfo
{
    public string Name;
    public string ToolInfo;
    public GameUI.ButtonOptions Options;
    public AnimatedTextureAtlas Atlas;
    public int Frame;
}
