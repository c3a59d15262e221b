/*
 * Turns currency-collection events into screen-space particle flights toward the HUD counters, and
 * forwards each arrival as currency signals. Entity collections start at the building's position
 * projected onto the canvas, and battle awards start at the attack button. Both go through Play,
 * which picks the config entry, target and optional prefab by currency. The view's ParticleArrived
 * is subscribed before any spawn, because each host copies the view's handlers when it is spawned.
 */
using jalnemex.core.pools;
using jalnemex.core.persistance;
using jalnemex.strategy.currency;
using jalnemex.strategy.currency.controller;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.services;
using UnityEngine;

namespace jalnemex.strategy.animation
{
    public class UIAnimationMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public UIAnimationView View { get; set; }
        
        [Inject]
        public EntitySetModel EntitySetModel { get; set; }

        [Inject]
        public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }

        [Inject]
        public IResourceProvider ResourceProvider { get; set; }
        
        [Inject]
        public MapService MapService { get; set; }
        
        [Inject]
        public BuildingService BuildingService { get; set; }
        
        [Inject]
        public GameConfigs GameConfigs { get; set; }

        [Inject]
        public AwardBattleCurrencyAnimationSignal AwardBattleCurrencyAnimationSignal { get; set; }

        [Inject]
        public CurrencyParticleAnimationSignal CurrencyParticleAnimationSignal { get; set; }

        [Inject]
        public CurrencyAmountChangedSignal CurrencyAmountChangedSignal { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        public override void OnRegister()
        {
            View.Initialize(ResourceProvider);

            View.ParticleArrived += OnParticleArrived;
            EntityCurrencyAnimationSignal.AddListener(PlayEntityCurrencyAnimation);
            AwardBattleCurrencyAnimationSignal.AddListener(PlayAwardBattleCurrencyAnimation);
        }

        public override void OnRemove()
        {
            View.ParticleArrived -= OnParticleArrived;
            EntityCurrencyAnimationSignal.RemoveListener(PlayEntityCurrencyAnimation);
            AwardBattleCurrencyAnimationSignal.RemoveListener(PlayAwardBattleCurrencyAnimation);

            View.Deinitialize();
        }
        
         /// <summary>
         /// The code is FIRST_PARTICLE or LAST_PARTICLE from the host. The amount is read from
         /// CurrencySetModel at arrival time, and the dictionary indexer throws if that currency
         /// has no instance.
         /// </summary>
         private void OnParticleArrived(CurrencyType currencyType, int code)
        {
            CurrencyAmountChangedSignal.Dispatch(currencyType, CurrencySetModel.CurrencyInstances[currencyType].Amount);
            CurrencyParticleAnimationSignal.Dispatch(currencyType, code);
        }
        
        private void PlayEntityCurrencyAnimation(int entityId, CurrencyType currencyType)
        {
            if (EntitySetModel.EntityInstances.ContainsKey(entityId))
            {
                Transform target = null;
                var entityModel = EntitySetModel.GetEntityModelByID(entityId);

                if (entityModel != null)
                {
                    var position = entityModel.Coordinates;
                    // Viewport coordinates run from 0 to 1 and are shifted onto a canvas centred
                    // on its middle; for a 1080 by 1920 canvas, viewport (0.5, 0.25) becomes (0,
                    // -480).
                    var worldPosition = MapService.GetPosition(position);
                    var screenPosition = MapService.CameraModel.Camera.WorldToViewportPoint(worldPosition);
                    var uiPosition = new Vector2(screenPosition.x * View.Canvas.sizeDelta.x - View.Canvas.sizeDelta.x * 0.5f,
                        screenPosition.y * View.Canvas.sizeDelta.y - View.Canvas.sizeDelta.y * 0.5f);

                    Play(entityId, currencyType, uiPosition);
                } 
            }
        }

        private void PlayAwardBattleCurrencyAnimation(CurrencyType currencyType)
        {
            // A fixed id is used, so a second award of the same currency while its host is still
            // alive replays that host instead of spawning another.
            Play(9999, currencyType, View.AttackButtonTransform.localPosition);
        }

        /// <summary>
        /// Only Water, Gold and Ruby are handled; other currencies resolve no model, so nothing is
        /// spawned. Ruby passes no prefab, so the view loads the effect from the path alone.
        /// </summary>
        private void Play(int id, CurrencyType currencyType, Vector3 position)
        {
            AnimationModel animationModel = null;
            GameObject prefab = null;
            Transform target = null;

            switch (currencyType)
            {
                case CurrencyType.Water:
                    animationModel = GameConfigs.Get<AnimationModel>(AnimationType.CollectWater);
                    target = View.WaterTransform;
                    prefab = View.WaterPrefab;
                    break;
                case CurrencyType.Gold:
                    animationModel = GameConfigs.Get<AnimationModel>(AnimationType.CollectGold);
                    target = View.CoinsTransform;
                    prefab = View.GoldPrefab;
                    break;
                case CurrencyType.Ruby:
                    animationModel = GameConfigs.Get<AnimationModel>(AnimationType.CollectGem);
                    target = View.RubyTransform;
                    break;
            }

            if (animationModel != null)
            {
                // The target's world position is passed in, and the view turns it into an offset
                // from the spawned object.
                View.Spawn(id, animationModel.Path, position, target.position, currencyType, prefab);
            }
        }
    }    
}
