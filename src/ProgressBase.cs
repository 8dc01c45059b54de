/// <summary>
/// One shared instance of T, made and loaded at first use.
/// </summary>
public abstract class ProgressBase<T> where T : ProgressBase<T>, new()
{
	private static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new T();
				_instance.Load();
			}
			return _instance;
		}
	}

	protected abstract void Load();
}
