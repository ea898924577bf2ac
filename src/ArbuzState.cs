/// <summary>
/// Two states, Idle and DergitPalych, that SaveLoadMenu saves and restores.
/// </summary>
public enum ArbuzState {
	Idle,
	DergitPalych
}
