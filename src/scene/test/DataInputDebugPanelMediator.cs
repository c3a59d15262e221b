using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.test
{
    /// <summary>
    /// Mediator of the data input debug panel.
    /// </summary>
    public class DataInputDebugPanelMediator : Mediator
    {
        [Inject] public DataInputDebugPanelView View { get; set; }
    }
}
