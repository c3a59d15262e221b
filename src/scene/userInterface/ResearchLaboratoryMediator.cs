/*
 * Builds the research laboratory screen: one ResearchViewData per type that ResearchService lists,
 * measured against the selected laboratory's level. The data is rebuilt on registration and again
 * whenever ResearchTypeUpgradedSignal fires, so a finished research updates the open screen. A
 * click stores the type in Selection before opening the next screen.
 */
using System.Collections.Generic;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The research laboratory: one panel a research type, measured against the selected
    /// laboratory's level. Troop research opens the army research screen, any other the research
    /// upgrade screen for the clicked type.
    /// </summary>
    public class ResearchLaboratoryMediator : Mediator
    {
        [Inject] public ResearchLaboratoryView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public EntityService EntityService { get; set; }
        [Inject] public Selection Selection { get; set; }
        [Inject] public ResearchTypeUpgradedSignal ResearchTypeUpgradedSignal { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            View.ResearchClicked += HandleResearchClicked;
            View.CloseButtonClicked += HandleClose;
            View.ButtonClicked += HandleSound;
            // Both arguments of the signal are ignored; any upgrade triggers a full rebuild.
            ResearchTypeUpgradedSignal.AddListener(HandleResearchTypeUpgraded);
            SetViewData();
        }

        public override void OnRemove()
        {
            View.ResearchClicked -= HandleResearchClicked;
            View.CloseButtonClicked -= HandleClose;
            View.ButtonClicked -= HandleSound;
            ResearchTypeUpgradedSignal.RemoveListener(HandleResearchTypeUpgraded);
        }

        private void HandleResearchTypeUpgraded(ResearchType type, int level)
        {
            SetViewData();
        }

        /// <summary>
        /// A type is locked while nothing of it is unlocked at this laboratory level, and maxed once
        /// no laboratory level allows its next level.
        /// </summary>
        private void SetViewData()
        {
            var laboratory = EntityService.GetSelectedInstance();
            // With nothing selected, level 0 is used, so every type reads as locked.
            var labLevel = laboratory != null ? laboratory.Level : 0;
            var types = new List<ResearchType>();
            // The service fills the list, which sets the order of the panels.
            ResearchService.GetResearchTypes(types);

            var datas = new List<ResearchViewData>();
            foreach (var type in types)
            {
                var info = ResearchService.GetInfoDescriptions(type);
                var data = new ResearchViewData
                {
                    Type = type,
                    Name = info.Name,
                    ResearchIconPath = info.IconPath,
                    InProgress = ResearchService.GetOngoingResearch(type) != null
                };

                if (type == ResearchType.ArmyTroop)
                {
                    // Troop research counts the levels researched over every troop type.
                    data.MultiResearch = true;
                    // Over every troop type, for example "7/12", meaning 7 of the 12 levels
                    // reachable at this laboratory level are done.
                    data.ResearchCount = string.Format("{0}/{1}", ResearchService.GetCompletedArmyResearchCount(labLevel), ResearchService.GetArmyResearchTotalCount(labLevel));
                    data.RequiredLevel = ResearchService.GetLowestRequiredLabLevelForArmyResearch();
                    // Locked only while the laboratory sits below the lowest level that opens any
                    // troop research.
                    data.FirstTimeLock = labLevel < data.RequiredLevel;
                }
                else
                {
                    data.Level = ResearchService.GetResearchLevel(type);
                    // The highest level this laboratory level opens. A value of 0 means nothing of
                    // the type is available yet, which sets FirstTimeLock below.
                    data.MaxLevel = ResearchService.GetResearchMaxUnlockedLevel(type, labLevel);
                    // The laboratory level needed for the step after data.Level. For example, a
                    // type at level 2 needing laboratory level 4 shows that requirement.
                    data.RequiredLevel = ResearchService.GetRequiredLabLevelForResearch(type, data.Level);
                    // A negative value means no laboratory level opens another step, so the type
                    // counts as maxed.
                    data.LevelMaxed = data.RequiredLevel < 0;
                    data.FirstTimeLock = data.MaxLevel <= 0;
                }

                datas.Add(data);
            }

            View.SetViewData(datas);
            // Reflects every laboratory, not just the selected one.
            View.SetResearchingView(ResearchService.IsAnyLaboratoryResearching());
        }

        private void HandleResearchClicked(ResearchType type)
        {
            // Set before Show so the opened screen reads the clicked type when it builds.
            Selection.SelectedResearch = type;
            UIController.Show(type == ResearchType.ArmyTroop ? UserInterfaceStateType.ArmyResearch : UserInterfaceStateType.ResearchUpgrade);
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.ResearchLaboratory);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
