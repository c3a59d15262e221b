/*
 * Calls FlushBuffer on the injected IDoubleBuffer, the same type that FlushModelBufferSignal
 * carries as its payload.
 */
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.site
{

    #region FlushModelBufferCommand
    public class FlushModelBufferCommand : Command
    {
        #region Dependencies
        [Inject] public IDoubleBuffer Model { get; set; }
        #endregion

        #region Command implementation

        public FlushModelBufferCommand()
        {
        }
    
        public override void Execute ()
        {
            Model.FlushBuffer();
        }
        #endregion
    }
    #endregion
}
