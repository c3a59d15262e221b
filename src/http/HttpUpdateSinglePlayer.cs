/*
 * Signal Translate dispatches for the update_single_player method.
 */
namespace jalnemex.strategy.http
{
    public class HttpUpdateSinglePlayer : HttpRequestSignal
    {
    }
}
