/// <summary>
/// A named switch id; cast it to int for Interpreter.GetSwitch.
/// </summary>
public static class GlobalSwitches
{
	public enum SwitchId
	{
		KISSPRINCESS = 650
	}
}
