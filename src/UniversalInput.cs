/// <summary>
/// Key flags of the touch buttons. ButtonController sets them, the car and the in-game GUI read them.
/// </summary>
public static class UniversalInput
{
	public static bool LeftKey;
	public static bool RightKey;
	public static bool UpKey;
	public static bool DownKey;
	public static bool NitroKey;
	public static bool SkipKey;
	public static bool PrevKey;
	public static bool PauseKey;
	public static bool ResetKey;
}
