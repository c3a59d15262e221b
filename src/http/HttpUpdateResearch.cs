/*
 * Signal Translate dispatches for update_research, including on every blur.
 */
namespace jalnemex.strategy.http
{
    public class HttpUpdateResearch : HttpRequestSignal
    {
    }
}
