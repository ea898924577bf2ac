/// <summary>
/// Two states, Idle and GoniaetGolybei, that SaveLoadMenu saves and restores.
/// </summary>
public enum ProdavshicaState {
	Idle,
	GoniaetGolybei
}
