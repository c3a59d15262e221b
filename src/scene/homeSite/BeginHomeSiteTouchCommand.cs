/*
 * Home-site touch start. After the base command records the touch, the same world point also goes
 * to map entity listeners, so tile handling and entity handling both see one start position.
 */
using jalnemex.strategy.scene.map;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
    public class BeginHomeSiteTouchCommand : BeginSiteTouchCommand
    {
        [Inject]
        public BeginMapEntityTouchSignal BeginMapEntityTouchSignal { get; set; }
        
        public override void Execute()
        {
            if (CameraModel.BlockInput) return;
            base.Execute();
            BeginMapEntityTouchSignal.Dispatch(TouchWorldPosition);
        }
    }
}
