/*
 * Signal HttpService.Translate dispatches for the update_player_profile method.
 */
namespace jalnemex.strategy.http
{
    public class HttpUpdatePlayerProfileSignal : HttpRequestSignal
    {
    }
}
