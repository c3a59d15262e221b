/*
 * Parameterless signal named for the bulk reveal performed by
 * ShowHiddenRevealableBuildingsCommand.
 */
namespace jalnemex.strategy.entity.stealth
{
    public class ShowHiddenRevealableBuildingsSignal :strange.extensions.signal.impl.Signal
    {

    }
}
