using jalnemex.strategy.entity;
using jalnemex.strategy.purchases.controller;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Execute is empty, so dispatching this command currently changes no state.
    /// </summary>
    public class CloseAllPopupsCommand : Command
    {

        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }
        
        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void Execute()
        {
        }
    }
}
