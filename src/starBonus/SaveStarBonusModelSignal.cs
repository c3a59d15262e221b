namespace jalnemex.strategy.starBonus
{
    using strange.extensions.signal.impl;

    /// <summary>
    /// Asks for the star bonus buffers to be written to the player's save.
    /// </summary>
    public class SaveStarBonusModelSignal : Signal
    {
    }
}
