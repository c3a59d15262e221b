/*
 * Puts the selected unit type on the field. Among the units with the selected mutable entity id,
 * the first non-null one not already in the aggressive-attack state is switched to that state,
 * placed at the given coordinate and announced through UnitLoadSignal.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.alerts;
using jalnemex.strategy.army;
using jalnemex.strategy.army.controller;
using jalnemex.strategy.core;
using System.Collections.Generic;

namespace jalnemex.strategy.services
{
    public class BattleBaseUnitService
    {
        [Inject]
        public ICrudRepository<UnitRuntimeData> AttackerUnits { get; set; }

        [Inject]
        public UnitService UnitService { get; set; }

        [Inject]
        public Selection Selection { get; set; }

        [Inject]
        public ConstructAlertMessageSignal ConstructAlertMessageSignal { get; set; }

        [Inject]
        public UnitLoadSignal UnitLoadSignal { get; set; }

        public void SpawnSelectedUnit(Coordinate coordinate)
        {
            var entityId = Selection.SelectedUnit;
            var selectNewUnit = true;
            var unitData = new List<UnitRuntimeData>();
            // When the lookup returns false, the method does nothing at all, not even the alert.
            if (UnitService.GetUnitsByMutableEntityId(entityId, unitData))
            {
                for (var i = 0; i < unitData.Count; i++)
                {
                    var unit = unitData[i];
                    if (unit == null)
                    {
                        continue;
                    }
                    if (unit.UnitType == UnitType.AgressiveAttack)
                    {
                        continue;
                    }
                    selectNewUnit = false;
                    unit.UnitType = UnitType.AgressiveAttack;
                    unit.Coordinate = coordinate;
                    UnitLoadSignal.Dispatch(unit.ID);
                    // Only one unit is deployed per call; the break leaves the remaining units as
                    // they are.
                    break;
                }

                // Still true when every listed unit was null or already attacking, for example
                // when all three units of the type are already deployed, so the player is asked to
                // choose another unit.
                if (selectNewUnit)
                {
                    ConstructAlertMessageSignal.Dispatch(AlertMessageType.SelectDifferentUnit, new List<object>());
                }
            }
        }
    }
}
