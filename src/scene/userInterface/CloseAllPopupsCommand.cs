using System.Linq;
using jalnemex.strategy.entity;
using jalnemex.strategy.purchases.controller;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Deselects the selected entity and closes every popup still open, so none stays listed in
    /// UIData when its scene goes.
    /// </summary>
    public class CloseAllPopupsCommand : Command
    {

        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set; }
        
        [Inject]
        public UIControllerNew UIController { get; set; }

        public override void Execute()
        {
            DeselectSelectedEntitySignal.Dispatch();

            foreach (var popup in UIController.UIData.ActivePopups.ToList())
            {
                UIController.Hide(popup);
            }
        }
    }
}
