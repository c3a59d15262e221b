using System.Collections.Generic;
using jalnemex.core.collections;
using jalnemex.core.context;
using jalnemex.core.persistance;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.armyCamp;
using jalnemex.strategy.entity.laboratory;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Looks up the player's units: their static data by type, the per-type record (level) that
    /// every unit of a type shares, the units themselves, and the housing space that the army
    /// camps offer and the battle units take.
    /// </summary>
    public class UnitService
    {
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitMutableModels { get; set; }

        [Inject]
        public IReadOnlyRepository<UnitData> UnitImmutableModels { get; set; }

        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public IComponentRepository<UnitUnlockData, int> UnitUnlockDatas { get; set; }

        [Inject]
        public GameConfigs GameConfigs { get; set; }

        [Inject]
        public ResearchService ResearchService { get; set; }

        [Inject(BindingType.Player)]
        public JalnemexContext JalnemexContext { get; set; }

        public List<EntityType> GetAllUnitTypes()
        {
            var types = new List<EntityType>();
            for (var i = 0; i < UnitImmutableModels.Count(); i++)
                types.Add(UnitImmutableModels[i].Type);
            return types;
        }

        /// <summary>
        /// The types that fight (UnitData.IsBattleUnit), in the order of the unit data.
        /// </summary>
        public List<EntityType> GetBattleUnitTypes()
        {
            var types = new List<EntityType>();
            for (var i = 0; i < UnitImmutableModels.Count(); i++)
            {
                var data = UnitImmutableModels[i];
                if (data.IsBattleUnit())
                    types.Add(data.Type);
            }

            return types;
        }

        public UnitData GetModelByEntityType(EntityType type)
        {
            for (var i = 0; i < UnitImmutableModels.Count(); i++)
            {
                if (UnitImmutableModels[i].Type == type)
                    return UnitImmutableModels[i];
            }

            return null;
        }

        /// <summary>
        /// The record shared by every unit of the type; null while the type is locked.
        /// </summary>
        public UnitTypeData GetCommonMutableEntityByType(EntityType type)
        {
            return UnitTypeDatas.GetByOwner(type);
        }

        public ArmyUnitTimeUpgradeImmutableModel GetTimeDescriptionByEntityType(EntityType type)
        {
            return GameConfigs.Get<ArmyUnitTimeUpgradeImmutableModel>(type);
        }

        /// <summary>
        /// Adds the units of the type to the buffer, only those in unitType unless it is None;
        /// false when none was added.
        /// </summary>
        public bool GetUnitsByType(EntityType type, List<UnitRuntimeData> buffer, UnitType unitType = UnitType.None)
        {
            var data = GetModelByEntityType(type);
            if (data == null)
                return false;

            var found = false;
            foreach (var unit in UnitMutableModels.Items())
            {
                if (unit.EntityId == data.ID && (unitType == UnitType.None || unit.UnitType == unitType))
                {
                    buffer.Add(unit);
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Adds the units whose shared record (UnitTypeData) has the ID; false when none was added.
        /// </summary>
        public bool GetUnitsByMutableEntityId(int mutableEntityId, List<UnitRuntimeData> buffer)
        {
            var found = false;
            foreach (var unit in UnitMutableModels.Items())
            {
                if (unit.MutableEntityID == mutableEntityId)
                {
                    buffer.Add(unit);
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// One list of units a battle unit type, also for types that have no units.
        /// </summary>
        public void FillBattleUnitData(Dictionary<EntityType, List<UnitRuntimeData>> buffer, UnitType unitType)
        {
            foreach (var type in GetBattleUnitTypes())
            {
                var units = new List<UnitRuntimeData>();
                GetUnitsByType(type, units, unitType);
                buffer[type] = units;
            }
        }

        public int GetUnitsCount(EntityType type)
        {
            var units = new List<UnitRuntimeData>();
            GetUnitsByType(type, units);
            return units.Count;
        }

        /// <summary>
        /// Adds a unit of the type, at home in the army camp with the most room.
        /// </summary>
        public void AddUnit(EntityType type)
        {
            var data = GetModelByEntityType(type);
            var typeData = GetCommonMutableEntityByType(type);
            var camp = FindVacantArmyCamp(data.HousingSpace);

            UnitMutableModels.Add(new UnitRuntimeData
            {
                EntityId = data.ID,
                MutableEntityID = typeData.ID,
                HomeBuilding = camp,
                AttachedBuilding = camp,
                UnitType = UnitType.PeacefulAtHome
            });
        }

        /// <summary>
        /// Takes the type's record away, so the type can't be trained until a training center
        /// level unlocks it again (UnlockArmyEntitiesCommand).
        /// </summary>
        public void LockUnitType(EntityType type)
        {
            var typeData = UnitTypeDatas.GetByOwner(type);
            if (typeData != null)
                UnitTypeDatas.Remove(typeData);
        }

        /// <summary>
        /// The lowest training center level whose unlock row has the type; -1 when none has.
        /// </summary>
        public int GetRequiredTrainingCenterLevelForTroop(EntityType type)
        {
            var level = -1;
            for (var i = 0; i < UnitUnlockDatas.Count(); i++)
            {
                var unlock = UnitUnlockDatas[i];
                if (unlock.Units.Contains(type) && (level == -1 || unlock.Level < level))
                    level = unlock.Level;
            }

            return level;
        }

        public int GetHousingSpaceByUnitTypeDataID(int unitTypeDataID)
        {
            var typeData = UnitTypeDatas.GetByID(unitTypeDataID);
            return GetModelByEntityType(typeData.EntityType).HousingSpace;
        }

        /// <summary>
        /// The capacity of every finished army camp of the player at its level, each raised by the
        /// army camp capacity research.
        /// </summary>
        public int GetMaximumHousingSpace()
        {
            var total = 0;
            foreach (var entity in GetEntities().Values)
                total += GetCapacity(entity);
            return total;
        }

        /// <summary>
        /// The housing space of all battle units, at home or in an attack.
        /// </summary>
        public int GetBattleUnitTakenHousingSpace()
        {
            var taken = 0;
            foreach (var unit in UnitMutableModels.Items())
            {
                var data = UnitImmutableModels.GetByID(unit.EntityId);
                if (data != null && data.IsBattleUnit())
                    taken += data.HousingSpace;
            }

            return taken;
        }

        public int GetAvailableHousingSpace()
        {
            return GetMaximumHousingSpace() - GetBattleUnitTakenHousingSpace();
        }

        /// <summary>
        /// The army camp with the most room left by the units living in it, which is one where
        /// housingSpace fits if any is; -1 when the player has no finished army camp.
        /// </summary>
        public int FindVacantArmyCamp(int housingSpace)
        {
            var campID = -1;
            var mostRoom = int.MinValue;
            foreach (var entity in GetEntities().Values)
            {
                if (GameConfigs.Get<ArmyCampConfig>(entity.Type) == null || entity.EntityState == EntityStateType.Building)
                    continue;

                var room = GetCapacity(entity);
                foreach (var unit in UnitMutableModels.Items())
                {
                    var data = UnitImmutableModels.GetByID(unit.EntityId);
                    if (unit.HomeBuilding == entity.ID && data != null && data.IsBattleUnit())
                        room -= data.HousingSpace;
                }

                if (room > mostRoom)
                {
                    mostRoom = room;
                    campID = entity.ID;
                }
            }

            return campID;
        }

        private Dictionary<int, EntityMutableModel> GetEntities()
        {
            return JalnemexContext.Get<EntitySetModel>().EntityInstances;
        }

        /// <summary>
        /// 0 for an entity that is no army camp or is still being built.
        /// </summary>
        private int GetCapacity(EntityMutableModel entity)
        {
            var config = GameConfigs.Get<ArmyCampConfig>(entity.Type);
            if (config == null || entity.EntityState == EntityStateType.Building)
                return 0;

            return ResearchService.GetIncreasedArmyCampCapacity(config.Capacity.TryGet(entity.Level));
        }
    }
}
