/*
 * Replaces the player's live entity instances with a staged set when one exists. It clears
 * EntityInstances, copies in each staged key and value, then nulls StagedInstances so a later run
 * leaves the instances alone. With nothing staged, nothing changes.
 */
using jalnemex.core.context;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.homesite
{
    public class TryRewriteEntityModelCommand : Command
    {
        [Inject(BindingType.Player)]
        public JalnemexContext Context { get; set; }


        public override void Execute()
        {
            EntitySetModel entitySetModel = Context.Get<EntitySetModel>();

            if (entitySetModel.StagedInstances != null)
            {
                entitySetModel.EntityInstances.Clear();
                foreach (var keyValuePair in entitySetModel.StagedInstances)
                {
                    entitySetModel.EntityInstances.Add(keyValuePair.Key, keyValuePair.Value);
                }

                entitySetModel.StagedInstances = null;
            }
        }
    }
}
