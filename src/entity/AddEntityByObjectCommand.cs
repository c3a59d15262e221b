/*
 * Registers a scene object as a new entity by giving it the next free ID and adding a mutable
 * entity record with that ID and the object's type.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace jalnemex.strategy.entity
{
    public class AddEntityByObjectCommand : Command
    {
        [Inject] public EntitySetModel EntitySetModel { get; set; }
        [Inject] public EntityObject EntityObject { get; set; }

        public override void Execute()
        {
            // IDs run one past the current maximum, so a largest ID of 7 gives 8.
            EntityObject.EntityID = EntitySetModel.GetMaxEntityID() + 1;
            EntityMutableModel entity = new EntityMutableModel
            {
                ID = EntityObject.EntityID,
                Type = EntityObject.EntityType,
            };
            EntitySetModel.AddEntity(entity);
        }
    }
    public class AddEntitySignal : Signal<EntityType>
    {
    }
}
