/// <summary>
/// A part of a car that can be switched off.
/// </summary>
[System.Serializable]
public class Car2DModuleBase
{
	public bool Enabled = true;
}
