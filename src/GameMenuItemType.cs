/// <summary>
/// Menu sections, where None is the one MenuScene gives no button.
/// </summary>
public enum GameMenuItemType
{
    None,
    Games,
    Videos,
    Leaderboards,
    Settings
}
