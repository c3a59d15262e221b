/*
 * Dispatches UpdateHomeSiteSignal, so every listener bound to it runs each time this command
 * executes.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.homesite
{
    public class UpdateHomeSiteCommand : Command
    {
        [Inject]
        public UpdateHomeSiteSignal UpdateHomeSiteSignal { get; set; }
        
        public override void Execute()
        {
            UpdateHomeSiteSignal.Dispatch();
        }
    }
}
