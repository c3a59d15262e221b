/*
 * Sends leave_alliance with no data, and any reply that comes back is not used.
 */
using jalnemex.strategy.alliance;
using LitJson;
using strange.extensions.command.impl;

namespace jalnemex.strategy.http
{
    public class HttpLeaveAllianceCommand : HttpRequestCommand
    {
        public override void Execute()
        {
            MakeRequest("leave_alliance", null, null);
        }
    }
}
