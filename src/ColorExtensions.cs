using System.Globalization;
using UnityEngine;

public static class ColorExtensions
{
    /// <summary>
    /// Reads "r,g,b,a" (components from 0 to 1, alpha optional) into a Color: "1,0.49,0.42,1" is a
    /// light red.
    /// </summary>
    public static Color ParseToColor(string value)
    {
        string[] parts = value.Split(',');
        float r = float.Parse(parts[0], CultureInfo.InvariantCulture);
        float g = float.Parse(parts[1], CultureInfo.InvariantCulture);
        float b = float.Parse(parts[2], CultureInfo.InvariantCulture);
        float a = parts.Length > 3 ? float.Parse(parts[3], CultureInfo.InvariantCulture) : 1f;
        return new Color(r, g, b, a);
    }
}
