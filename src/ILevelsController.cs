/// <summary>
/// Receives the level gallery's taps.
/// </summary>
public interface ILevelsController
{
	void OnLevelClick(int pack, int level);
}
