/*
 * Supplies an enumerable of transition definitions.
 */
using System.Collections.Generic;

namespace jalnemex.finiteStateMachine.Extesions{
    public interface IHaveTransitionDefinitions{
        IEnumerable<TransitionDefinition> GetTransitionDefinitions();
    }
}
