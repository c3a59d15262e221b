/*
 * Mediator that drives the storage fill indicators during a battle. When the battle loads, it
 * records for each storage view the larger of its total water and gold loot as the reference
 * value, and shows 100 or 0. Each currency animation recomputes the larger remaining amount as a
 * floored percentage of that reference. When an entity view is removed, its storage view is
 * removed too.
 */
using System;
using jalnemex.core.repositories;
using jalnemex.strategy.animation;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.entity.loot;
using jalnemex.strategy.entity.storage;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.homesite;
using jalnemex.strategy.scene.map;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.battlesite
{
    public class StorageSetMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public StorageSetView View { get; set; }

        [Inject]
        public EntityViewRemovedSignal EntityViewRemovedSignal { get; set; }

        [Inject]
        public EntityCurrencyAnimationSignal EntityCurrencyAnimationSignal { get; set; }

        [Inject]
        public EntityLootService EntityLootService { get; set; }

        [Inject]
        public BattleLoadedSignal BattleLoadedSignal { get; set; }

        public override void OnRegister()
        {
            EntityViewRemovedSignal.AddListener(HandleEntityRemovedSignal);
            EntityCurrencyAnimationSignal.AddListener(HandleEntityCurrencyAnimationSignal);
            BattleLoadedSignal.AddListener(HandleBattleLoadedSignal);
        }

        public override void OnRemove()
        {
            EntityViewRemovedSignal.RemoveListener(HandleEntityRemovedSignal);
            EntityCurrencyAnimationSignal.RemoveListener(HandleEntityCurrencyAnimationSignal);
            BattleLoadedSignal.RemoveListener(HandleBattleLoadedSignal);
        }

        /// <summary>
        /// The reference is the larger total, not the sum: water 400 and gold 250 give a MaxValue
        /// of 400. A storage with no loot gets a MaxValue of 0 and shows 0.
        /// </summary>
        private void HandleBattleLoadedSignal()
        {
            for (int i = 0; i < View.Views.Count(); i++)
            {
                var view = View.Views[i];

                int waterLoot = EntityLootService.GetEntityTotalLoot(view.ID, CurrencyType.Water);
                int goldLoot = EntityLootService.GetEntityTotalLoot(view.ID, CurrencyType.Gold);
                view.MaxValue = waterLoot > goldLoot ? waterLoot : goldLoot;

                view.UpdateNormalizedAmount(view.MaxValue > 0 ? 100 : 0);
            }
        }

        private void HandleEntityRemovedSignal(int entityID)
        {
            View.RemoveStorageView(entityID);
        }

        /// <summary>
        /// Only storages tracked by the view are updated. Both currencies are re-read and the
        /// larger remaining amount is used. With MaxValue 400 and 150 water and 90 gold remaining,
        /// FloorToInt(150 * 100f / 400) gives 37.
        /// </summary>
        private void HandleEntityCurrencyAnimationSignal(int entityID, CurrencyType currencyType)
        {
            var view = View.Views.FindByKey(entityID);
            if (view != null)
            {
                int waterLoot = EntityLootService.GetEntityRemainingLoot(entityID, CurrencyType.Water);
                int goldLoot = EntityLootService.GetEntityRemainingLoot(entityID, CurrencyType.Gold);
                var max = waterLoot > goldLoot ? waterLoot : goldLoot;

                view.UpdateNormalizedAmount(Mathf.FloorToInt(max * 100f / view.MaxValue));
            }
        }
    }
}
