/*
 * Collects the player's profile snapshot into one request for the update_player_profile method. It
 * reads the name, experience, current and best trophies, gold, water and ruby balances, battle and
 * donation statistics, and tutorial state. Each value goes in through AddField, and MakeRequest is
 * called last so every field is in place first. The Success and Failure overrides only log the
 * outcome.
 */
using jalnemex.strategy.experience;
using jalnemex.strategy.currency;
using jalnemex.strategy.missions;
using jalnemex.strategy.player;
using UnityEngine;
using UnityEngine.Networking;

namespace jalnemex.strategy.http
{
    public class HttpUpdatePlayerProfileCommand : HttpBaseRequestCommand
    {
        [Inject]
        public ExperienceSetModel ExperienceSetModel
        {
            get;
            set;
        }
        [Inject]
        public PlayerModel PlayerModel
        {
            get;
            set;
        }
        [Inject]
        public CurrencySetModel CurrencySetModel
        {
            get;
            set;
        }
        [Inject]
        public StatisticsModel StatisticsModel
        {
            get;
            set;
        }
        [Inject]
        public Tutorial Tutorial
        {
            get;
            set;
        }
        public override void Execute ()
        {
            method = "update_player_profile";
            // PlayerProfileModel is not declared in this class; it comes from the
            // HttpBaseRequestCommand base.
            AddField ("Name", PlayerProfileModel.Name);
            AddField("Xp", ExperienceSetModel.Experience);
            AddField("Trophies", PlayerModel.League.Trophies);
            AddField("BestTrophies", PlayerModel.League.AllTimeBestTrophies);
            AddField("Gold", CurrencySetModel.GetCurrencyAmount(CurrencyType.Gold));
            AddField("Water", CurrencySetModel.GetCurrencyAmount(CurrencyType.Water));
            AddField("Ruby", CurrencySetModel.GetCurrencyAmount(CurrencyType.Ruby));
            AddField("AttacksWon", StatisticsModel.AttacksWon);
            AddField("DefencesWon", StatisticsModel.DefencesWon);
            AddField("TroopsDonated", StatisticsModel.TroopsDonated);
            AddField("TroopsReceived", StatisticsModel.TroopsReceived);
            AddField("Power", StatisticsModel.Power);
            // Sent as the inverse of the tutorial's Active flag, so true means the tutorial is no
            // longer running.
            AddField("TutorialFinished", !Tutorial.Active);
            MakeRequest();
        }

        public override void Failure(UnityWebRequest www)
        {
            Debug.LogWarning ("HttpFailure: HttpUpdatePlayerProfileCommand: " + www.error);
        }

        /// <summary>
        /// The server's reply text is only logged; no local state changes on success or failure.
        /// </summary>
        public override void Success(UnityWebRequest www)
        {
            Debug.LogWarning ("HttpSuccess: HttpUpdatePlayerProfileCommand: " + www.downloadHandler.text);
        }
    }
}
