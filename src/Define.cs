/// <summary>
/// Build switches.
/// </summary>
public static class Define
{
	public const bool koreanBuild = false;
	public const bool debug = false;
}
