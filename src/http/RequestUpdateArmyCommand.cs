/*
 * Queues update_army, deduplicated, until HttpService's next connected update.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
    public class RequestUpdateArmyCommand : Command
    {
        [Inject]
        public HttpService HttpService
        {
            get;
            set;
        }
        public override void Execute()
        {
            HttpService.Request("update_army");
        }
    }
}
