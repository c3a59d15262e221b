/*
 * Queues get_defences on HttpService, where it is deduplicated and sent on the next connected
 * update.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
    public class RequestGetDefensesCommand : Command
    {
        [Inject]
        public HttpService HttpService
        {
            get;
            set;
        }
        public override void Execute()
        {
            HttpService.Request("get_defences");
        }
    }
}
