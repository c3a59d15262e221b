using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.test
{
    /// <summary>
    /// The data input panel that the main debug panel shows and hides; its content is set in the
    /// prefab.
    /// </summary>
    public class DataInputDebugPanelView : View
    {
    }
}
