/// <summary>
/// Level numbers counted across packs, nine levels to a pack, as the scores on Facebook count them.
/// </summary>
public static class Utilities
{
	private static int Global(int pack, int level)
	{
		return (pack - 1) * 9 + level;
	}

	public static string ActiveLevelNumberGlobalString()
	{
		ProgressManager.Levels levels = ProgressBase<ProgressManager>.instance.levels;
		return Global(levels.active_pack, levels.active_level).ToString();
	}

	/// <summary>The highest open level among levels 1 to 9 of packs 1 to 5.</summary>
	public static string LastAvailableLevelGlobalString()
	{
		int last = 1;
		for (int pack = 1; pack <= ProgressManager.PacksCount; pack++)
		{
			for (int level = 1; level <= 9; level++)
			{
				if (ProgressBase<ProgressManager>.instance.levels.Pack(pack).Level(level).isOpen)
				{
					last = Global(pack, level);
				}
			}
		}
		return last.ToString();
	}
}
