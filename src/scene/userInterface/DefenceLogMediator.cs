/*
 * Builds the defence log popup from the battle log model and routes its buttons. On registration
 * it hooks the close, background and attack-log buttons to SwitchPopupSignal commands and forwards
 * the view's button sounds to PlaySoundTypeSignal. It then converts each defence log into plate
 * data once. A plate gets the enemy details, loot as amounts with currency icons, spent troops as
 * count, level and atlas sprite, and the time elapsed since the battle. OnRemove detaches the
 * handlers OnRegister attached, and the plates are not rebuilt while the popup is open.
 */
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
    using global::strange.extensions.mediation.api;
    using global::strange.extensions.mediation.impl;
    using jalnemex.strategy.currency;
    using global::strange.extensions.signal.impl;
    using jalnemex.strategy.entity;
    using jalnemex.strategy.battleLog;

    public class DefenceLogMediator : Mediator
    {
        [Inject]
        public DefenceLogView View { get; set; }

        [Inject]
        public SwitchPopupSignal SwitchPopupSignal { get; set; }

        [Inject]
        public BattleLogSetModel BattleLogSetModel { get; set; }

        [Inject]
        public EntityInfoViewSetModel EntityInfoViewSetModel { get; set; }

        [Inject]
        public CurrencySetModel CurrencySetModel { get; set; }

        [Inject]
        public jalnemex.strategy.sound.PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        [Inject]
        public AtlasHelper AtlasHelper { get; set; }

        [Inject]
        public TimeViewExtension TimeViewExtension { get; set; }

        public override void OnRegister()
        {
            View.CloseButton.onClick.AddListener(HandleCloseButton);
            // Tapping the background closes the popup just as the close button does.
            View.BackgroundButton.onClick.AddListener(HandleCloseButton);
            View.AttackLog.onClick.AddListener(HandleAttackLog);
            View.ButtonClicked += HandleSound;

            SetDefenseLogData();
        }
        
        private void SetDefenseLogData()
        {
            List<LogPlateData> list = new List<LogPlateData>();
            foreach (LogMutableModel model in BattleLogSetModel.DefenseLogs)
            {
                List<LootTypeData> currencies = new List<LootTypeData>();
                foreach (var pair in model.LootResources)
                {
                    LootTypeData data = new LootTypeData
                    {
                        Amount = pair.Value,
                        Icon = CurrencySetModel.GetIcon(pair.Key)
                    };
                    currencies.Add(data);
                }
                
                List<LogUnitData> troops = new List<LogUnitData>();
                foreach (var pair in model.TroopsExpended)
                {
                    // The troop's icon path comes from the entity icon table keyed by troop type,
                    // and AtlasHelper turns that path into a sprite.
                    string path = EntityInfoViewSetModel.EntityIcons.TryGet(pair.Key).Path;
                    // Levels are stored from zero and shown from one, so a stored level 0 displays
                    // as 1.
                    LogUnitData data = new LogUnitData
                    {
                        Amount = pair.Value.Count,
                        Level = pair.Value.Level + 1,
                        Icon = AtlasHelper.GetSprite(path)
                    };
                    troops.Add(data);
                }

                // TimeString is the elapsed time, UtcNow minus TimeOfBattle, so TimeOfBattle is
                // expected in UTC. A battle two hours ago yields a two-hour span for DisplayTime.
                LogPlateData item = new LogPlateData
                {
                    Name = model.EnemyName,
                    Clan = model.EnemyClan,
                    Cups = model.EnemyTrophies,
                    Victory = model.Victory,
                    Stars = model.Stars,
                    Damage = model.Damage,
                    LootCups = model.LootTrophies,
                    Replay = model.Replay,
                    Currencies = currencies,
                    Troops = troops,
                    TimeString = TimeViewExtension.DisplayTime(System.DateTime.UtcNow - model.TimeOfBattle, 0, true, true)
                };
                list.Add(item);

            }
            // Reversing makes the last entry of DefenseLogs the first plate the view adds, and so
            // the first child of the container.
            list.Reverse();
            View.SetLogs(list);
            
        }

        public override void OnRemove()
        {
            View.CloseButton.onClick.RemoveListener(HandleCloseButton);
            View.BackgroundButton.onClick.RemoveListener(HandleCloseButton);
            View.AttackLog.onClick.RemoveListener(HandleAttackLog);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleCloseButton()
        {
            SwitchPopupSignal.Dispatch(UserInterfaceCommandType.CloseDefenceLog);
        }

        private void HandleAttackLog()
        {
            SwitchPopupSignal.Dispatch(UserInterfaceCommandType.ToAttackLog);
        }
        
        private void HandleSound(sound.UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
