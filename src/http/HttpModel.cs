/*
 * Shared connection state: validation token, reset lock, connection state, servers and ping
 * counter.
 */
namespace jalnemex.strategy.http
{
    public class HttpModel
    {
        public const string Validation = "jalnemex";

        public bool ResetLocked;
        public HttpState State;
        public HttpServers Servers = new HttpServers ();

        public long CurrentPingWaitTime;
    }
}
