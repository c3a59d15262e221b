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
    /// Plays the work loop on an army camp while troops live in it, and the idle loop when it is
    /// empty, like the builders' docks beside it. A view's request is only changed when its camp
    /// fills or empties.
    /// </summary>
    public class ArmyCampSetMediator : Mediator
    {
        [Inject]
        public ICrudRepository<UnitRuntimeData> UnitRuntimeDatas { get; set; }

        [Inject]
        public IUnindexedComponentRepository<GameEntityView, GameEntity> GameEntityViews { get; set; }

        private readonly Dictionary<int, bool> _housing = new Dictionary<int, bool>();
        private readonly HashSet<int> _campsHousing = new HashSet<int>();

        void Update()
        {
            _campsHousing.Clear();
            for (int i = 0; i < UnitRuntimeDatas.Count(); i++)
            {
                _campsHousing.Add(UnitRuntimeDatas[i].HomeBuilding);
            }

            for (int i = 0; i < GameEntityViews.Count(); i++)
            {
                var view = GameEntityViews[i];
                if (!view.GameEntity.IsBuilding() || view.EntityType != EntityType.ArmyCamp)
                {
                    continue;
                }

                var id = view.GameEntity.ID;
                var housing = _campsHousing.Contains(id);
                bool wasHousing;
                if (_housing.TryGetValue(id, out wasHousing) && wasHousing == housing)
                {
                    continue;
                }

                _housing[id] = housing;
                view.SetAnimationRequest(global::core.spriteanimations.AnimationRequest.Loop(housing ? global::core.spriteanimations.AnimationType.BuildingWork : global::core.spriteanimations.AnimationType.Idle));
            }
        }
    }
}
