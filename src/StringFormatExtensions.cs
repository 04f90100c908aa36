/*
 * The Fmt extension on format strings that the game's code calls (FishPathManager's messages).
 */
/// <summary>
/// "fish id can't be 0 with path:{0}".Fmt(name) is string.Format(format, name).
/// </summary>
public static class StringFormatExtensions
{
    public static string Fmt(this string format, params object[] args)
    {
        return string.Format(format, args);
    }
}
