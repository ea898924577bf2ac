/// <summary>
/// Shows or hides an item after a delay, which LevelMeshItem reads as seconds.
/// </summary>
public interface ILevelGameItemInterface {
	void Show(float time);
	void Hide(float time);
}
