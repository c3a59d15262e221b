using System.Collections.Generic;
using jalnemex.core.repositories;
using jalnemex.strategy.army;
using jalnemex.strategy.buildings;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.homesite
{
    /// <summary>
    /// Plays the work loop on a builders' dock while a builder living there holds a contract, and
    /// the idle loop otherwise. A view's request is only changed when its dock starts or stops
    /// working.
    /// </summary>
    public class BuildersDocksSetMediator : Mediator
    {
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> GameEntityViews { get; set; }

        private readonly Dictionary<int, bool> _working = new Dictionary<int, bool>();
        private readonly HashSet<int> _docksAtWork = new HashSet<int>();

        void Update()
        {
            _docksAtWork.Clear();
            for (int i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                var unit = UnitRuntimeDatas[i];
                if (unit.HasContract)
                {
                    _docksAtWork.Add(unit.HomeBuilding);
                }
            }

            for (int i = 0; i < GameEntityViews.Count(); i++)
            {
                var view = GameEntityViews[i];
                if (!view.GameEntity.IsBuilding() || view.EntityType != EntityType.BuildersDock)
                {
                    continue;
                }

                var id = view.GameEntity.ID;
                var working = _docksAtWork.Contains(id);
                bool wasWorking;
                if (_working.TryGetValue(id, out wasWorking) && wasWorking == working)
                {
                    continue;
                }

                _working[id] = working;
                view.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(working ? global::core.spriteanimations.AnimationType.BuildingWork : global::core.spriteanimations.AnimationType.Idle));
            }
        }
    }
}
