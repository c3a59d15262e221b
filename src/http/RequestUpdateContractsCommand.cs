/*
 * Queues update_contracts and update_army; each is deduplicated and sent on the next connected
 * update.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
    public class RequestUpdateContractsCommand : Command
    {
        [Inject]
        public HttpService HttpService
        {
            get;
            set;
        }
        public override void Execute()
        {
            HttpService.Request("update_contracts");
            HttpService.Request("update_army");
        }
    }
}
