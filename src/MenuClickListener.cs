/// <summary>
/// Receives the section type of a clicked menu item.
/// </summary>
public interface MenuClickListener
{
    void OnMenuItemClick(GameMenuItemType type);
}
