/*
 * Connects the debug level panel to the single-player battle model. On register it lists one item
 * per stored battle plus a trailing "+" item with ID -1, and it rebuilds the list each time
 * SinglePlayerEntryCreatedSignal fires. Clicking the -1 item requests a new entry, and any other
 * ID is dispatched as a level selection. Listeners added in OnRegister are removed in OnRemove.
 */
using jalnemex.core.pools;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.singlePlayerBattleSite;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace jalnemex.strategy.scene.test
{

    /// <summary>
    /// Plain ID and name pair that the mediator hands to the view for each list item.
    /// </summary>
    public class ViewData
    {
        public int ID;
        public string Name;
    }
    
    public class SinglePlayerDebugPanelMediator : Mediator
    {
        [Inject]
        public SinglePlayerDebugPanelView View { get; set; }

        [Inject]
        public SinglePlayerBattleSetModel SinglePlayerBattleSetModel { get; set; }

        [Inject]
        public SelectLevelSignal SelectLevelSignal { get; set; }

        [Inject]
        public CreateSinglePlayerBattleEntrySignal CreateSinglePlayerBattleEntrySignal { get; set; }
        
        [Inject]
        public SinglePlayerEntryCreatedSignal SinglePlayerEntryCreatedSignal { get; set; }
        
        public override void OnRegister()
        {
            SinglePlayerEntryCreatedSignal.AddListener(HandleSinglePlayerEntryCreatedSignal);
            View.OnLevelButtonClicked += HandleOnLevelButtonClicked;
            UpdateView();
        }

        public override void OnRemove()
        {
            SinglePlayerEntryCreatedSignal.RemoveListener(HandleSinglePlayerEntryCreatedSignal);
            View.OnLevelButtonClicked -= HandleOnLevelButtonClicked;
        }
        
        private void HandleSinglePlayerEntryCreatedSignal()
        {
            // Clear runs first because SetViewData only appends items, so without it each rebuild
            // would add a second set of buttons.
            View.Clear();
            UpdateView();
        }
        
        private void UpdateView()
        {
            // The list comes from a pool and is returned by Free once SetViewData has returned, so
            // the view must not keep a reference to it.
            var viewDatas = ListPool<ViewData>.Allocate();
            
            foreach (var singlePlayerData in SinglePlayerBattleSetModel.Battles)
            {
                var viewData = new ViewData
                {
                    ID = singlePlayerData.Value.id,
                    Name = singlePlayerData.Value.name
                };

                if (!viewDatas.Contains(viewData))
                {
                    viewDatas.Add(viewData);
                }
            }
            
            // Added after all battles, so the "+" item comes last; ID -1 is the value
            // HandleOnLevelButtonClicked treats as a create request.
            var newLevel = new ViewData
            {
                ID = -1,
                Name = $"+"
            };

            if (!viewDatas.Contains(newLevel))
            {
                viewDatas.Add(newLevel);
            }
            
            
            View.SetViewData(viewDatas);

            ListPool<ViewData>.Free(ref viewDatas);
        }

        private void HandleOnLevelButtonClicked(int levelID)
        {
            // -1 matches the "+" item built in UpdateView; clicking "Level 5" instead dispatches
            // SelectLevelSignal with 5.
            if (levelID == -1)
            {
                CreateSinglePlayerBattleEntrySignal.Dispatch();
            }
            else
            {
                SelectLevelSignal.Dispatch(levelID);
            }

            Debug.LogError($"HandleOnLevelButtonClicked :: {levelID}");
        }
    }
}
