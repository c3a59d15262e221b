/*
 * Debug mediator that labels every map cell with its path weight for one unit type. Whenever an
 * entity path is set, it resolves the entity's type and redraws that type's weights. Update
 * redraws the Gunner weights on its own each time it runs. Weights are laid out row-major over the
 * map columns, and each label sits at the centre of its cell.
 */
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.strategy.ai;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;
namespace jalnemex.strategy.services
{
    public class DebugMapWeightMediator : Mediator
    {
        public DebugMapWeightMediator()
        {
        }

        [Inject]
        public DebugMapWeightView View { get; set; }

        [Inject]
        public MapWeightController MapWeightController { get; set; }

        [Inject]
        public SetEntityPathSignal SetEntityPathSignal { get; set; }

        [Inject]
        public GameEntityService GameEntityService { get; set; }

        [Inject]
        public MapModel MapModel { get; set; }

        [Inject]
        public MapService MapService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Paired with RemoveListener in OnRemove so a removed mediator stops reacting to path
            // events.
            this.SetEntityPathSignal.AddListener(this.OnPathSet);
        }

        private void OnPathSet(EntityPathInfo entityPathInfo)
        {
            GameEntity gameEntity = entityPathInfo.GameEntity;
            EntityType entityType = this.GameEntityService.GetEntityType(gameEntity);
            this.DisplayWeight(entityType);
        }

        private void DisplayWeight(EntityType entityType)
        {
            MapWeightController.UnitTypeMap unitTypeMap = this.MapWeightController.UnitTypeMaps.FindByKey(entityType);
            if (unitTypeMap == null)
            {
                return;
            }

            // Pooled list freed right after Display; the view reads the positions only during that
            // call.
            List<Vector2> positions = ListPool<Vector2>.Allocate();
            int columns = MapModel.ColumnCount;
            int rows = MapModel.RowCount;
            for (int i = 0; i < unitTypeMap.Weights.Length; i++)
            {
                int weight = unitTypeMap.Weights[i];
                // Row-major index: with 10 columns, index 23 is column 3, row 2, placed at cell
                // centre (3.5, 2.5).
                int column = i % columns;
                int row = i / columns;
                Vector3 position = MapService.GetPosition(new Coordinate(column + 0.5f, row + 0.5f));
                // The Vector3 from GetPosition is converted implicitly to Vector2, dropping z.
                positions.Add(position);
            }
            this.View.Display(unitTypeMap.Weights, positions);
            ListPool<Vector2>.Free(ref positions);
        }

        private void Update()
        {
            this.DisplayWeight(EntityType.Gunner);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            this.SetEntityPathSignal.RemoveListener(this.OnPathSet);
        }
    }
}
