using System;

/// <summary>
/// Turns the enum member names found in data files into values. Names are case-sensitive.
/// </summary>
public class EnumParser
{
    public static readonly EnumParser Default = new EnumParser();

    /// <summary>
    /// An unknown name throws, as Enum.Parse does.
    /// </summary>
    public T GetEnumElementFromName<T>(string name)
    {
        return (T) Enum.Parse(typeof(T), name);
    }

    public bool IsEnumElementDefined<T>(string name)
    {
        return Enum.IsDefined(typeof(T), name);
    }

    /// <summary>
    /// Every member of T, in value order.
    /// </summary>
    public T[] GetElementsOfEnum<T>()
    {
        return (T[]) Enum.GetValues(typeof(T));
    }
}
