/*
 * Deserializes the EntityFactionModels part of the current cached battle into the shared
 * EntityFactionSetModel. BattleCacheSetModel is the battle cache service, which yields an empty
 * string when that part is absent.
 */
using jalnemex.strategy.entity.faction;
using strange.extensions.command.impl;

namespace jalnemex.strategy.scene.battlesite
{
    public class LoadCachedEntityFactionSetModelCommand : Command
    {
        [Inject]
        public BattleCacheService BattleCacheSetModel { get; set; }

        [Inject]
        public EntityFactionSetModelDeserializer EntityFactionSetModelDeserializer { get; set; }

        [Inject]
        public EntityFactionSetModel EntityFactionSetModel { get; set; }

        public override void Execute()
        {
            EntityFactionSetModelDeserializer.Deserialize(BattleCacheSetModel.LoadFile(strings.ResourceType.EntityFactionModels), EntityFactionSetModel);
        }
    }
}
