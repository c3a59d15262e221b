namespace jalnemex.core.ui.animations
{
    /// <summary>
    /// The single axis of a transform's position, rotation or scale that a ValueTween writes.
    /// </summary>
    public enum TransformComponent
    {
        PositionX,
        PositionY,
        PositionZ,
        RotationX,
        RotationY,
        RotationZ,
        ScaleX,
        ScaleY,
        ScaleZ
    }
}
