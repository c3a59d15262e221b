/*
 * Request signal type with no members of its own.
 */
namespace jalnemex.strategy.http
{
    public class HttpUpdatePlayerSignal : HttpRequestSignal
    {
    }
}
