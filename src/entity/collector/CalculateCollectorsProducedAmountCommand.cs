/*
 * Walks every collector model by its position in the repository and passes each one, together with
 * the two services, to the static Calculate of the single-collector command.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.ai;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity.collector
{
    /// <summary>
    /// CalculateCollectorProducedAmountCommand for every collector.
    /// </summary>
    public class CalculateCollectorsProducedAmountCommand : Command
    {
        [Inject]
        public IComponentRepository<CollectorMutableModel, int> CollectorMutableModels { get; set; }

        [Inject]
        public CollectorService CollectorService { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        public override void Execute()
        {
            // Models are read by index from 0 to Count() - 1, not looked up by their int key.
            for (int i = 0; i < CollectorMutableModels.Count(); i++)
            {
                CalculateCollectorProducedAmountCommand.Calculate(CollectorService, GameEntityService, CollectorMutableModels[i]);
            }
        }
    }
}
