/*
 * One queued method name, the key HttpService deduplicates on.
 */
namespace jalnemex.strategy.http
{
    public class HttpRequestType
    {
        public string Method;
    }
}
