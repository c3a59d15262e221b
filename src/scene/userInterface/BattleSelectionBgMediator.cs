/*
 * Fills the battle-selection background: each pooled image that scrolls into view gets a map
 * sprite chosen by its placeholder ID.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionBgMediator : Mediator
    {
        #region Injections
        [Inject]
        public BattleSelectionBgView View { get; set; }
        [Inject]
        public AtlasHelper AtlasHelper { get; set; }
        #endregion

        #region Mediator

        public override void OnRegister()
        {
            // Subscribing before Load matters, because Load runs ScrollTo, which raises the
            // visible event for every cell already in range.
            View.Scroller.PoolerVisibleEvent += HandlePoolerVisible;
            View.Scroller.Load();
        }

        public override void OnRemove()
        {
            View.Scroller.PoolerVisibleEvent -= HandlePoolerVisible;
        }

        public void HandlePoolerVisible(GameObject entity, int param)
        {
            var image = entity.GetComponent<Image>();
            // The ID is appended to the atlas path, so placeholder ID 3 loads the sprite named
            // Map_3 in that folder.
            image.sprite = AtlasHelper.GetSprite($"images/userInterface/battleSelection/Map_{param}");
        }

        public void HandlePoolerInvisible(GameObject entity, int param)
        {
            var image = entity.GetComponent<Image>();
            image.sprite = null;
        }

        #endregion
    }
}
