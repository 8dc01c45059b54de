/// <summary>
/// What the level gallery's view offers its controller.
/// </summary>
public interface ILevelsView
{
	void Init(ILevelsController cont);
	void SetActiveLevel(int pack, int level);
	void SetLevelState(int pack, int level, bool isLocked, bool isComplete, bool star, bool mission);
	void AutoScroll(int p, int l);
}
