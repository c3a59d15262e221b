/*
 * Fills the attack log popup and wires its buttons. OnRegister subscribes the close, background
 * and defence-log buttons and the view's sound event, then turns every entry of
 * BattleLogSetModel.AttackLogs into LogPlateData and hands the list to the view. Each entry
 * carries loot icons and amounts, expended troop icons, counts and levels, enemy details and a
 * time string. Button presses only dispatch popup commands through SwitchPopupSignal, and sound
 * events are forwarded to PlaySoundTypeSignal. OnRemove detaches the four subscriptions that
 * OnRegister added.
 */
using System.Collections.Generic;
using jalnemex.core.extensions;
using jalnemex.strategy.battleLog;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    public class AttackLogMediator : Mediator
    {
        [Inject]
        public AttackLogView View {get; set;}
        [Inject]
        public BattleLogSetModel BattleLogSetModel {get; set;}
        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel {get; set;}
        [Inject]
        public CurrencySetModel CurrencySetModel {get; set;}
        [Inject]
        public SwitchPopupSignal SwitchPopupSignal {get; set;}
        [Inject]
        public PlaySoundTypeSignal PlaySoundTypeSignal {get; set;}
        [Inject]
        public AtlasHelper AtlasHelper { get; set; }
        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        public override void OnRegister()
        {
            View.CloseButton.onClick.AddListener(HandleCloseButton);
            View.BackgroundButton.onClick.AddListener(HandleCloseButton);
            View.DefenceLog.onClick.AddListener(HandleDefenceLog);
            View.ButtonClicked += HandleSound;

            SetAttackLogData();
        }

        /// <summary>
        /// Called once from OnRegister. Each call builds fresh plate data, and View.SetLogs adds
        /// plates without removing earlier ones, so a second call would show every log twice.
        /// </summary>
        private void SetAttackLogData()
        {
            List<LogPlateData> logDatas = new List<LogPlateData>();

            foreach (LogMutableModel log in BattleLogSetModel.AttackLogs)
            {
                List<LootTypeData> currencies = new List<LootTypeData>();
                foreach (var kvp in log.LootResources)
                {
                    LootTypeData lootType = new LootTypeData()
                    {
                        Amount = kvp.Value,
                        Icon = CurrencySetModel.GetIcon(kvp.Key, false)
                    };
                    currencies.Add(lootType);
                }

                List<LogUnitData> logUnits = new List<LogUnitData>();
                foreach (var kvp in log.TroopsExpended)
                {
                    string icon = EntityInfoViewSetModel.EntityIcons.TryGet(kvp.Key).Path;
                    // Levels are stored zero-based and shown one-based, so a stored level 0 is
                    // displayed as 1.
                    LogUnitData logUnit = new LogUnitData()
                    {
                        Amount = kvp.Value.Count,
                        Level = kvp.Value.Level + 1,
                        Icon = AtlasHelper.GetSprite(icon)
                    };
                    logUnits.Add(logUnit);
                }

                // Damage is multiplied by 100, so a stored 0.75 becomes 75. TimeString comes from
                // the span between TimeOfBattle and the current UTC time, so a battle two hours
                // ago passes a two-hour TimeSpan to DisplayTime.
                LogPlateData logPlate = new LogPlateData()
                {
                    Name = log.EnemyName,
                    Clan = log.EnemyClan,
                    Cups = log.EnemyTrophies,
                    Victory = log.Victory,
                    Stars = log.Stars,
                    Damage = log.Damage * 100f,
                    LootCups = log.LootTrophies,
                    Replay = log.Replay,
                    Currencies = currencies,
                    Troops = logUnits,
                    TimeString = TimeViewExtension.DisplayTime(System.DateTime.UtcNow - log.TimeOfBattle, 0, true, true)
                };

                logDatas.Add(logPlate);
            }

            // Reverse works in place and runs after every plate is built, so the view receives the
            // plates in the opposite order to AttackLogs.
            logDatas.Reverse();
            View.SetLogs(logDatas);
        }


        /// <summary>
        /// Removes exactly the four subscriptions added in OnRegister, so the view's buttons and
        /// event keep no handler pointing at this mediator.
        /// </summary>
        public override void OnRemove()
        {
            View.CloseButton.onClick.RemoveListener(HandleCloseButton);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseButton);
            View.DefenceLog.onClick.RemoveListener(HandleDefenceLog);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleCloseButton()
        {
            // UserInterfaceModel pairs CloseAttackLog with ToAttackLog in the popup table.
            SwitchPopupSignal.Dispatch(UserInterfaceCommandType.CloseAttackLog);
        }
        
        private void HandleDefenceLog()
        {
            // UserInterfaceModel registers a directed popup transition from AttackLog to
            // DefenceLog under ToDefenceLog.
            SwitchPopupSignal.Dispatch(UserInterfaceCommandType.ToDefenceLog);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
