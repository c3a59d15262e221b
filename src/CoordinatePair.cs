/*
 * Pairs two Vector2 points, passing both to the TypePair base and also keeping them as the public
 * Start and End fields.
 */
using UnityEngine;

public class CoordinatePair : TypePair<Vector2>
{
    public Vector2 Start;
    public Vector2 End;

    public CoordinatePair(Vector2 start, Vector2 end) : base(start, end)
    {
        Start = start;
        End = end;
    }
}
