/// <summary>
/// Control modes, of which SaveLoadMenu saves and restores the current one.
/// </summary>
public enum ControlTypes {
	Full,
	Mute,
	Pause,
	Inventory
}
