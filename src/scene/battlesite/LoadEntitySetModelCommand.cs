/*
 * Clears the entity set and adds one mutable model for each entity in the battle entry. Only after
 * that does it dispatch the loaded signal, so listeners see the complete set.
 */
using jalnemex.strategy.entity;
using strange.extensions.command.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.battlesite
{
    /// <summary>
    /// Replaces the battle base's entities with those of the loaded battle entry, then announces the
    /// new entity set.
    /// </summary>
    public class LoadEntitySetModelCommand : Command
    {
        [Inject]
        public BattleEntry BattleEntry { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntitySetModelLoadedSignal EntitySetModelLoadedSignal { get; set; }

        public override void Execute()
        {
            EntitySetModel.EntityInstances.Clear();
            for (int i = 0; i < BattleEntry.entities.Length; i++)
            {
                var entry = BattleEntry.entities[i];
                // Every entity starts Idle, and its x and y become the Vector2 coordinates.
                EntitySetModel.AddEntity(new EntityMutableModel
                {
                    ID = entry.id,
                    Type = entry.type,
                    Level = entry.level,
                    Coordinates = new Vector2(entry.x, entry.y),
                    EntityState = EntityStateType.Idle
                });
            }

            EntitySetModelLoadedSignal.Dispatch();
        }
    }
}
