using strange.extensions.signal.impl;

namespace jalnemex.strategy.entity.laboratory
{
    /// <summary>
    /// Dispatched with the entity id and the state the laboratory has just left.
    /// </summary>
    public class LaboratoryExitedStateSignal : Signal<int, LaboratoryStateType> //int param0 = entity id, LaboratoryStateType param1 = laboratoryStateType
    {
    }
}
