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
    /// Plays the work loop on each building of one type while a unit living there keeps it busy,
    /// and the idle loop otherwise. A view's request is only changed when its building starts or
    /// stops working.
    /// </summary>
    public abstract class BuildingWorkLoopMediator : Mediator
    {
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> GameEntityViews { get; set; }

        private readonly Dictionary<int, bool> _working = new Dictionary<int, bool>();
        private readonly HashSet<int> _buildingsAtWork = new HashSet<int>();

        /// <summary>The type of the buildings whose loop this mediator plays.</summary>
        protected abstract EntityType BuildingType { get; }

        /// <summary>Whether the unit keeps its home building at work.</summary>
        protected abstract bool KeepsHomeAtWork(UnitRuntimeData unit);

        void Update()
        {
            _buildingsAtWork.Clear();
            for (int i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                var unit = UnitRuntimeDatas[i];
                if (KeepsHomeAtWork(unit))
                {
                    _buildingsAtWork.Add(unit.HomeBuilding);
                }
            }

            for (int i = 0; i < GameEntityViews.Count(); i++)
            {
                var view = GameEntityViews[i];
                if (!view.GameEntity.IsBuilding() || view.EntityType != BuildingType)
                {
                    continue;
                }

                var id = view.GameEntity.ID;
                var working = _buildingsAtWork.Contains(id);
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
