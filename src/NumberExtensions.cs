using System.Globalization;

/// <summary>
/// Numbers for display with a space between groups of thousands: 1234567 gives "1 234 567".
/// </summary>
public static class NumberExtensions
{
    private static readonly NumberFormatInfo SpaceFormat = new NumberFormatInfo
    {
        NumberGroupSeparator = " ",
        NumberDecimalSeparator = "."
    };

    public static string ToSpaceString(this int value)
    {
        return value.ToString("#,0", SpaceFormat);
    }

    /// <summary>
    /// Up to two decimals are kept, trailing zeros dropped: 1234.5 gives "1 234.5".
    /// </summary>
    public static string ToSpaceString(this float value)
    {
        return value.ToString("#,0.##", SpaceFormat);
    }

    public static string ToSpaceString(this double value)
    {
        return value.ToString("#,0.##", SpaceFormat);
    }
}
