/// <summary>
/// Holds static counts and a flag shared by all code, set to default values only.
/// </summary>
public class PayData
{
	public static int totalSymbols = 34;
	public static bool down = true;
	public static int totalCell = 34;
}
