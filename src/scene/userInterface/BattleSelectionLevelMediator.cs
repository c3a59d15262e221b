/*
 * Connects the pooled level list to single-player battle data. When the scroller fills a cell, the
 * handler looks the level up by placeholder ID, sets its highlight and lock state, registers its
 * hint and subscribes to its clicks. When a cell leaves view, this is undone and the cell is
 * reset. Clicks dispatch SelectLevelSignal, and LevelSelectedSignal moves the highlight across the
 * filled cells.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.missions;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class BattleSelectionLevelMediator : Mediator
    {
        #region Injections
        [Inject]
        public BattleSelectionLevelView View { get; set; }
        [Inject]
        public HintService HintService { get; set; }
        [Inject]
        public SinglePlayerBattleService SinglePlayerBattleService { get; set; }
        [Inject]
        public LevelSelectedSignal LevelSelectedSignal { get; set; }
        [Inject]
        public SelectLevelSignal SelectLevelSignal { get; set; }
        [Inject]
        public LoadSinglePlayerBattleSiteSignal LoadSinglePlayerBattleSiteSignal { get; set; }
        [Inject]
        public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }
        [Inject]
        public UIControllerNew UIController { get; set; }
        [Inject]
        public DeselectSelectedEntitySignal DeselectSelectedEntitySignal { get; set;}
        #endregion

        #region Mediator

        public override void OnRegister()
        {
            LevelSelectedSignal.AddListener(HandleLevelSelected);

            // Scrolling to the saved level happens before Load, whose ScrollTo rebuilds the cells
            // at that position; the scroll listener is only added by Load, so this jump triggers
            // no incremental updates.
            View.Scroller.ScrollToId(SinglePlayerBattleSetModel.SelectedLevelID);
            View.Scroller.PoolerVisibleEvent += HandlePoolerVisible;
            View.Scroller.PoolerInvisibleEvent += HandlePoolerInvisible;
            // The pooler handlers are attached first so the cells Load fills receive their setup.
            View.Scroller.Load();
        }

        public override void OnRemove()
        {
            LevelSelectedSignal.RemoveListener(HandleLevelSelected);

            View.Scroller.PoolerVisibleEvent -= HandlePoolerVisible;
            View.Scroller.PoolerInvisibleEvent -= HandlePoolerInvisible;

            // Only filled cells hold click subscriptions, so only those need detaching.
            List<GameObject> views = View.Scroller.GetActive();
            for (int i = 0; i < views.Count; i++)
            {
                RemoveClickHandlers(views[i].GetComponent<BattleSelectionLevel>());
            }
        }

        private void RemoveClickHandlers(BattleSelectionLevel selectionLevel)
        {
            selectionLevel.LevelClicked -= HandleLevelClicked;
            selectionLevel.LevelAttackClicked -= HandleLevelAttackClicked;
        }

        public void HandlePoolerVisible(GameObject entity, int id)
        {
            BattleMutableModel instance = SinglePlayerBattleService.GetInstance(id);
            BattleEntry battleEntry = SinglePlayerBattleService.GetDescription(id);

            // When the service has no instance for the ID, the cell gets no setup, hint
            // registration or click handlers.
            if (instance != null)
            {
                var selectionLevel = entity.GetComponent<BattleSelectionLevel>();
                BattleSelectionLevel.StateType state = BattleSelectionLevel.StateType.Inactive;
                var currentLevelID = SinglePlayerBattleService.GetSelectedLevelID();

                // The highlight state comes from SinglePlayerBattleService here, whereas
                // HandleLevelSelected receives the ID from LevelSelectedSignal.
                if (instance.ID == currentLevelID)
                    state = BattleSelectionLevel.StateType.Active;

                selectionLevel.Setup(instance.ID,battleEntry.name, instance.StarsEarned, state, instance.Locked ? BattleSelectionLevel.LockStateType.Locked : BattleSelectionLevel.LockStateType.Unlocked);

                var hintable = entity.GetComponent<Hintable>();

                // Unity's object bool check skips registration when the cell has no Hintable.
                if (hintable)
                {
                    HintService.Register(hintable, true);
                }

                // Handlers are replaced each time a cell becomes visible; HandlePoolerInvisible
                // removes them.
                RemoveClickHandlers(selectionLevel);
                // Removing a handler that was never added does nothing in C#, so detaching first
                // is harmless for a newly filled cell.
                selectionLevel.LevelClicked += HandleLevelClicked;
                selectionLevel.LevelAttackClicked += HandleLevelAttackClicked;
            }
        }

        public void HandlePoolerInvisible(GameObject entity)
        {
            var component = entity.GetComponent<Hintable>();

            if (component)
            {
                HintService.Unregister(component);
            }
            
            var selectionLevel = entity.GetComponent<BattleSelectionLevel>();
            RemoveClickHandlers(selectionLevel);
            // The cell is reset to a locked, starless, ID 0 state so a pooled instance shows
            // nothing from its last level.
            selectionLevel.Setup(0, "Dakota", 0, BattleSelectionLevel.StateType.Inactive, BattleSelectionLevel.LockStateType.Locked);

            if (component)
            {
                // Cleared after Setup, because Setup writes the name into HintId.
                component.HintId = string.Empty;
            }
        }

        public void HandleLevelClicked(int levelID)
        {
            SelectLevelSignal.Dispatch(levelID);
        }

        public void HandleLevelAttackClicked(int levelID)
        {
            // The clicked level ID is not forwarded; the three steps deselect, start loading the
            // single-player site and hide this screen.
            DeselectSelectedEntitySignal.Dispatch();
            LoadSinglePlayerBattleSiteSignal.Dispatch();
            UIController.Hide(UserInterfaceStateType.BattleSelection);
        }

        public void HandleLevelSelected(int levelID)
        {
            // Only cells that are currently filled are updated; later cells get their state when
            // they next become visible.
            List<GameObject> views = View.Scroller.GetActive();

            for (int i = 0; i < views.Count; i++)
            {
                GameObject view = views[i];
                view.GetComponent<BattleSelectionLevel>().HandleLevelSelected(levelID);
            }
        }
        #endregion
    }
}
