using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.contracts.model;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using System.Linq;
using UnityEngine;

namespace jalnemex.strategy.services
{
    /// <summary>
    /// Counts, finds, creates and assigns builder units to construction contracts.
    /// </summary>
    public class BuilderService
    {
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public IReadOnlyRepository<UnitData> UnitImmutableModels { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }


        [Inject]
        public IComponentRepository<UnitTypeData, EntityType> UnitTypeDatas { get; set; }

        [Inject]
        public UnitAddedSignal UnitAddedSignal { get; set; }

        [Inject]
        public UnitLoadSignal UnitLoadSignal { get; set; }

        #region Builders
        /// <summary>
        /// Gets the total builder count
        /// </summary>
        /// <returns>int total builder count</returns>
        public int GetTotalBuilderCount()
        {
            var total = 0;
            for (var i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                var unitModel = UnitRuntimeDatas[i];
                var unitConfig = UnitImmutableModels.GetByID(unitModel.EntityId);
                if (unitConfig.Type == EntityType.BuilderUnit)
                {
                    total++;
                }
            }
            // The result is capped at 5, so six builders still report 5.
            return Mathf.Clamp(total, 0, 5);
        }

        /// <summary>
        /// Gets the total free builder count
        /// </summary>
        /// <returns>The number of free builders</returns>
        public int GetFreeBuilderCount()
        {
            var count = 0;
            for (var i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                var unitModel = UnitRuntimeDatas[i];
                if (IsFreeBuilder(unitModel))
                {
                    count++;
                }
            }
            // Capped at 5 like the total; callers cannot see more than five free builders.
            return Mathf.Clamp(count, 0, 5);
        }

        /// <summary>
        /// Gets the free builder.
        /// </summary>
        /// <returns>The free builder or null if no free builder is available</returns>
        public UnitRuntimeData GetFreeBuilder()
        {
            // Returns the first free builder in repository order.
            for (var i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                var unitModel = UnitRuntimeDatas[i];
                if (IsFreeBuilder(unitModel))
                {
                    return unitModel;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines if the builder is a free builder
        /// true if the unit is a builder not already in use else false
        /// </summary>
        /// <returns><c>true</c>, if free builder was ised, <c>false</c> otherwise.</returns>
        /// <param name="runtimeData">The UnitService model.</param>
        public bool IsFreeBuilder(UnitRuntimeData runtimeData)
        {
            // A builder is free when its type is BuilderUnit and it has no contract; other types
            // are never free.
            var unit = UnitImmutableModels.GetByID(runtimeData.EntityId);
            if (unit.Type == EntityType.BuilderUnit)
            {
                if (runtimeData.HasContract == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Attachs the UnitRuntimeData model from building contract.
        /// </summary>
        /// <param name="unit">The UnitService model.</param>
        /// <param name="contract">Specifies the Contract name</param>
        /// <returns>true if the unit is given to the contract else false</returns>
        public bool AttachContractToBuilder(UnitRuntimeData unit, Contract contract)
        {
            // A unit already holding a contract id above zero is refused, so a builder holds one
            // contract at a time. Contracts with an id of zero or less are refused too.
            if (unit.ContractId > 0)
            {
                return false;
            }
            if (contract.ID <= 0)
            {
                return false;
            }
            unit.ContractId = contract.ID;
            unit.AttachedBuilding = contract.EntityId;
            return true;
        }

        /// <summary>
        /// Gets the builder attached to contract.
        /// </summary>
        /// <returns>The builder attached to contract if no builder exists null</returns>
        /// <param name="contract">Contract name.</param>
        public UnitRuntimeData GetBuilderAttachedToContract(Contract contract)
        {
            // Returns the first unit whose ContractId matches; a null contract yields null.
            return contract != null ? UnitRuntimeDatas.Items().FirstOrDefault(x => x.ContractId == contract.ID) : null;
        }

        /// <summary>
        /// Creates the new builder.
        /// </summary>
        /// <param name="entityId">The entityId</param>
        /// <returns>true if the builder was successfully created else false</returns>
        public bool CreateBuilder(int entityId)
        {
            // The builder type data is created and added even when no builder config exists and
            // the method then returns false.
            var builders = UnitImmutableModels.Items().FirstOrDefault(x => x.Type == EntityType.BuilderUnit);
            var builderTypeData = UnitService.GetCommonMutableEntityByType(EntityType.BuilderUnit);
            if (builderTypeData == null)
            {
                builderTypeData = new UnitTypeData()
                {
                    EntityType = EntityType.BuilderUnit
                };
                UnitTypeDatas.Add(builderTypeData);
            }

            if (builders == null)
            {
                return false;
            }

            var builderOwnerEntityId = builders.ID;
            var unitRuntimeData = new UnitRuntimeData
            {
                EntityId = builderOwnerEntityId,
                HomeBuilding = entityId,
                MutableEntityID = builderTypeData.ID
            };
            var added = UnitRuntimeDatas.Add(unitRuntimeData);
            if (added)
            {
                UnitAddedSignal.Dispatch(builderOwnerEntityId);
            }

            // The load signal fires even when Add failed; only UnitAddedSignal depends on success.
            UnitLoadSignal.Dispatch(unitRuntimeData.ID);
            return added;
        }

        #endregion

    }
}
