/*
 * Bundles the injected model, service, profile and coroutine runner that every HttpRequest reads
 * through its Context; HttpService.Emit assigns one shared instance to each request it creates.
 */
using strange.extensions.injector.api;

namespace jalnemex.strategy.http
{
    public class HttpContext
    {
        public HttpContext()
        {

        }

        [Inject]
        public HttpModel HttpModel
        {
            get;
            set;
        }

        [Inject]
        public HttpService HttpService
        {
            get;
            set;
        }

        [Inject]
        public PlayerProfileModel PlayerProfileModel
        {
            get;
            set;
        }

        [Inject]
        public ICoroutineRunner CoroutineRunner
        {
            get;
            set;
        }
    }
}
