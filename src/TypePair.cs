/// <summary>
/// Two values of the same type.
/// </summary>
public class TypePair<T>
{
    public T First;
    public T Second;

    public TypePair(T first, T second)
    {
        First = first;
        Second = second;
    }
}
