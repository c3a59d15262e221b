/*
 * Gives an existing entity its extra view parts. It looks up the entity's type by ID and, if the
 * wall set lists that type, hands the entity model to the wall set to add a wall view.
 */
using jalnemex.strategy.entity.wall;
using strange.extensions.command.impl;

namespace jalnemex.strategy.entity
{
    public class AddEntityViewComponentsCommand : Command
    {
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public WallSetModel WallSetModel { get; set; }

        [Inject]
        public int EntityId { get; set; }

        public override void Execute()
        {
            EntityType type = EntitySetModel.GetEntityModelByID(EntityId).Type;
            if (WallSetModel.EntityTypes.Contains(type))
            {
                WallSetModel.AddWallView(EntitySetModel.GetEntityModelByID(EntityId));
            }
        }
    }
}
