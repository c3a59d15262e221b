using jalnemex.core.repositories;
using jalnemex.strategy.core;
using strange.extensions.command.impl;

namespace jalnemex.strategy.ai
{
    /// <summary>
    /// Drops every runtime behaviour, of units and buildings alike, so nothing of a finished battle
    /// ticks on.
    /// </summary>
    public class ClearRuntimeBehaviorsCommand : Command
    {
        [Inject]
        public IComponentRepository<RuntimeBehavior, GameEntity> RuntimeBehaviors { get; set; }

        public override void Execute()
        {
            RuntimeBehaviors.Clear();
        }
    }
}
