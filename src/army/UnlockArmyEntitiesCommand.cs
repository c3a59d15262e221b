/*
 * Unlocks units when the entity with the injected ID is a training center. It looks up the
 * UnitUnlockData for that center's level. Each listed unit type not yet in UnitTypeDatas is added
 * at level 0. When that add succeeds, a time-upgrade model is added with EntityId set to the new
 * record's ID.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.entity;
using strange.extensions.command.impl;

namespace jalnemex.strategy.army
{
    public class UnlockArmyEntitiesCommand : Command
    {
        [Inject]
        public int EntityID { get; set; }

        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public IComponentRepository<ArmyUnitTimeUpgradeMutableModel, int> ArmyUnitTimeUpgradeSetModels { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public IComponentRepository<UnitUnlockData, int> UnitUnlockDatas { get; set; }

        public override void Execute()
        {
            EntityMutableModel model = EntitySetModel.EntityInstances[EntityID];

            if (model.Type == EntityType.TrainingCenter)
            {
                int level = model.Level;

                // A level with no unlock data unlocks nothing, and the command ends here.
                UnitUnlockData data = UnitUnlockDatas.GetByOwner(level);

                if (data == null)
                {
                    return;
                }

                foreach (EntityType unit in data.Units)
                {
                    // Unit types already recorded are skipped, so running again does not reset
                    // their level.
                    bool exists = UnitTypeDatas.ExistsByOwner(unit);

                    if (!exists)
                    {
                        UnitTypeData unitTypeData = new UnitTypeData()
                        {
                            EntityType = unit,
                            Level = 0
                        };

                        // The upgrade model is created only when the add reports success, and it
                        // reads unitTypeData.ID as it stands after the add.
                        if (UnitTypeDatas.Add(unitTypeData))
                        {
                            ArmyUnitTimeUpgradeSetModels.Add(new ArmyUnitTimeUpgradeMutableModel()
                            {
                                EntityId = unitTypeData.ID
                            });
                        }
                    }
                }
            }
        }
    }
}
