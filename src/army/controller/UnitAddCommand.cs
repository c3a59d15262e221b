/*
 * Creates the runtime record for a unit. It reads the unit's static UnitData to get its type, asks
 * UnitService for the common mutable entity of that type, links the new UnitRuntimeData to both,
 * and adds it. The command fails when the repository's Add returns false.
 */
namespace jalnemex.strategy.army.controller
{
    using jalnemex.core.repositories;
    using services;
    using strange.extensions.command.impl;
    using strategy.entity;

    public class UnitAddCommand : Command
    {
        [Inject]
        public int EntityId { get; set; }

        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public IReadOnlyRepository<UnitData> UnitImmutableModels { get; set; }

        public override void Execute()
        {
            var immutableData = UnitImmutableModels.GetByID(EntityId);
            var type = immutableData.Type;

            var commonMutableData = UnitService.GetCommonMutableEntityByType(type);

            // EntityId points at the static UnitData and MutableEntityID at the shared per-type
            // record; the record's own ID is not set here.
            var model = new UnitRuntimeData
            {
                MutableEntityID = commonMutableData.ID,
                EntityId = EntityId
            };

            var success = UnitMutableModels.Add(model);

            if (!success)
                Fail();
        }
    }
}
