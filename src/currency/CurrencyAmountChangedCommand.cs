/*
 * A Strange command that, when executed, sends an "update_player_profile" request through the
 * injected HttpService and reads no signal data.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.currency
{
    public class CurrencyAmountChangedCommand : Command
    {
        [Inject] public jalnemex.strategy.http.HttpService HttpService { get; set; }
        
        public override void Execute()
        {
            HttpService.Request("update_player_profile");
        }
    }
}
