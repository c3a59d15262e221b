/*
 * Loads three configuration resources through ResourceLoaderService and stores the parsed results
 * on the injected Config object. General settings are read key by key into ConfigGeneral, network
 * settings are mapped by LitJson straight onto ConfigNetwork's public fields, and the editor
 * settings yield a LogProfile. Execute parses them in that order. Only after Config.Editor is set
 * does it copy that profile into the static LogModel.Profile. Malformed JSON makes LitJson throw,
 * which leaves the later sections unassigned.
 */
using Assets.Scripts.serialization.universal;
using jalnemex.strategy.log;
using jalnemex.strategy.services;
using jalnemex.strategy.strings;
using LitJson;
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.injector;
using UnityEngine;


namespace jalnemex.strategy.config
{
	public class LoadConfigCommand : Command
	{
		/// <summary>
		/// The StrangeIoC injector fills this before Execute is called, and Execute writes its
		/// three parsed sections into it.
		/// </summary>
		[Inject]
		public Config Config { get; set; }

		[Inject]
		public ResourceLoaderService ResourceLoaderService { get; set; }


		public override void Execute()
		{
			var generalConfigData = ResourceLoaderService.LoadFile(ResourceType.ConfigGeneral);
			Config.General = DeserializeGeneralConfig(generalConfigData);
            
            var networkConfigData = ResourceLoaderService.LoadFile(ResourceType.ConfigNetwork);
		    // LitJson maps this onto ConfigNetwork's public fields by matching names, so the JSON
		    // keys must equal the field names exactly.
		    Config.Network = JsonMapper.ToObject<ConfigNetwork>(networkConfigData);
            
		    var editorConfigData = ResourceLoaderService.LoadFile(ResourceType.ConfigEditor);
		    Config.Editor = DeserializeEditorConfig(editorConfigData);
		    // This must follow the Config.Editor assignment above, because it reads the profile
		    // that was just parsed.
		    LogModel.Profile = Config.Editor.LogProfile;
		}

		/// <summary>
		/// Each setting is read by explicit key rather than by automatic mapping, because several
		/// JSON keys differ from the field names and ClickRates is built from an array. For
		/// example, ForceCreateAccountDelayTimeSeconds fills ForceCreateAccountTime. ProfileUpdated
		/// is never read here, so it stays false on the returned object.
		/// </summary>
		public ConfigGeneral DeserializeGeneralConfig(string jsonString)
		{
			var configGeneral = new ConfigGeneral();
			JsonData json = JsonMapper.ToObject(jsonString);

		    configGeneral.ApiVersion = json["ApiVersion"].TryInt();
		    configGeneral.StoreId_Android = json["StoreId_Android"].TryString();
		    configGeneral.StoreId_iOS = json["StoreId_iOS"].TryString();
		    configGeneral.MaxIdleTime = json["MaxIdleTime"].TryInt();
		    configGeneral.ForceCreateAccountTime = json["ForceCreateAccountDelayTimeSeconds"].TryInt();
            configGeneral.QuestsRewardTimer = json["QuestsRewardTimer"].TryFloat();
			configGeneral.QuestsRewardModifier = json["QuestsRewardModifier"].TryFloat();
			configGeneral.QuestsDailyResetCost = json["QuestsDailyResetCost"].TryInt();
		    configGeneral.QuestsRecommendedTaskCount = json["QuestsRecommendedTaskCount"].TryInt();
		    configGeneral.QuestsExplorationTasksCount = json["QuestsExplorationTasksCount"].TryInt();
		    configGeneral.QuestsDailyResetInterval = json["QuestsDailyResetInterval"].TryInt();
		    configGeneral.SpecialQuestPopupTimeoutSeconds = json["SpecialQuestPopupTimeoutSeconds"].TryInt();
		    configGeneral.QuestsSpecialTasksCount = json["QuestsSpecialTasksCount"].TryInt();
            configGeneral.MaxApplicationBlurTime = json["MaxApplicationBlurTime"].TryInt();

		    configGeneral.MaxBattlePreparationTime = json["MaxBattlePreparationTime"].TryInt();
		    configGeneral.MaxBattleTime = json["MaxBattleTime"].TryInt();

		    configGeneral.TutorialActive = json["TutorialActive"].TryBool();

            // This is the only read in this method that passes an argument, 5, to TryInt.
            configGeneral.RecommendedTaskHighlightDelay = json["RecommendedTaskHighlightDelay"].TryInt(5);
            configGeneral.SpecialOffersPing = json["SpecialOffersPing"].TryInt();
            // These keys carry unit suffixes (Minutes, Seconds) that the field names drop, and the
            // values are stored without conversion.
            configGeneral.SuperSpecialOfferActive = json["SuperSpecialOfferActiveMinutes"].TryInt();
            configGeneral.SuperSpecialOfferDelay = json["SuperSpecialOfferSameTypeDelaySeconds"].TryInt();
            configGeneral.SuperSpecialOfferDelayFirst = json["SuperSpecialOfferFirstDelayMinutes"].TryInt();
            configGeneral.SuperSpecialOfferTimeout = json["SuperSpecialOfferTimeoutMinutes"].TryInt();
		    configGeneral.LoginBonus = json["LoginBonus"].TryInt();

		    configGeneral.TroopDeploySpeed = json["TroopDeploySpeed"].TryFloat();
            configGeneral.RubyConfirmationThreshold = json["RubyConfirmationThreshold"].TryInt();
            configGeneral.LoadingAnimationTime = json["LoadingAnimationTime"].TryFloat();

            configGeneral.TroopPressThresholdTime = json["TroopPressThresholdTime"].TryFloat();
            configGeneral.TroopPressThresholdDistanceMultiplier = json["TroopPressThresholdDistanceMultiplier"].TryFloat();

            configGeneral.PinchThresholdTime = json["PinchThresholdTime"].TryFloat();
            configGeneral.PinchThresholdDistanceMultiplier = json["PinchThresholdDistanceMultiplier"].TryFloat();

            configGeneral.BaseZoomInSpeed = json["BaseZoomInSpeed"].TryFloat();
            configGeneral.BaseZoomOutSpeed = json["BaseZoomOutSpeed"].TryFloat();

            configGeneral.HomeBaseZoomOffset = json["HomeBaseZoomOffset"].TryFloat();
            configGeneral.BattleBaseZoomOffset = json["BattleBaseZoomOffset"].TryFloat();

		    configGeneral.PowerDelayForWallConstruction = json["PowerDelayForWallConstruction"].TryFloat();

            configGeneral.MinPlayerNameLength = json["MinPlayerNameLength"].TryInt();
            configGeneral.MaxPlayerNameLength = json["MaxPlayerNameLength"].TryInt();

            configGeneral.StashPopupTimeoutSeconds = json["StashPopupTimeoutSeconds"].TryInt();
            configGeneral.StashPopupShowCount = json["StashPopupShowCount"].TryInt();
            configGeneral.StashPopupUnseenPackCount = json["StashPopupUnseenPackCount"].TryInt();

            configGeneral.RateUsPopupShowCount = json["RateUsPopupShowCount"].TryInt();
            configGeneral.RateUsPopupTimeoutSeconds = json["RateUsPopupTimeoutSeconds"].TryInt();

		    // Here too the JSON key names differ from the field names they fill.
		    configGeneral.PlayerNameGameplaySeconds = json["PlayerNameChangeGameplayTimeoutSeconds"].TryInt();
		    configGeneral.PlayerNameTimeoutSeconds = json["PlayerNameChangeTimeoutSeconds"].TryInt();

		    configGeneral.ForceCreateAccountTotalSesionTimeSeconds = json["ForceCreateAccountGameplayTimeSeconds"].TryInt();

            configGeneral.SpecialQuestButtonDelay = json["SpecialQuestButtonDelayAfterTutorialSeconds"].TryInt();

            configGeneral.ClickRates = new Dictionary<int, ClickRate>();
            // RepeatableButton is expected to be an array of objects, and each object becomes one
            // dictionary entry keyed by its ThresholdSeconds.
            var tabClickRate = json.GetByKey("RepeatableButton");

		    for (int i = 0; i < tabClickRate.Count; i++)
		    {
		        // Example: {"ThresholdSeconds":2,"TimeForNextTroopSeconds":0.5,"Multiplier":3}
		        // becomes ClickRates[2] = new ClickRate(0.5f, 3). Dictionary.Add throws if two
		        // entries share the same ThresholdSeconds.
		        configGeneral.ClickRates.Add(
		            tabClickRate[i]["ThresholdSeconds"].TryInt(),
		            new ClickRate(
		                tabClickRate[i]["TimeForNextTroopSeconds"].TryFloat(),
		                tabClickRate[i]["Multiplier"].TryInt()
		            )
		        );
		    }

		    configGeneral.EndGameDelay = json["EndGameDelay"].TryFloat();
		    configGeneral.SpecialOffersFirstSessionDelay = json["SpecialOffersFirstDelaySeconds"].TryInt();
            return configGeneral;
		}

		private ConfigEditor DeserializeEditorConfig(string data)
		{
		    var config = new ConfigEditor();
		    var json = JsonMapper.ToObject(data);
		    // Enum.Parse is case-sensitive in this overload and throws ArgumentException when the
		    // profile string names no LogProfile member.
		    config.LogProfile = (LogProfile) Enum.Parse(typeof (LogProfile), json["profile"].TryString());
            return config;
		}
	}

	/// <summary>
	/// This is a plain field holder filled by DeserializeGeneralConfig, and time values keep the
	/// raw number with the unit implied by their source key.
	/// </summary>
	public class ConfigGeneral
	{
		public int ApiVersion;
        public string StoreId_Android;
        public string StoreId_iOS;
        public int MaxIdleTime;
		public int ForceCreateAccountTime;
	    public int ForceCreateAccountTotalSesionTimeSeconds;
        public int MaxApplicationBlurTime;
		public int MaxBattlePreparationTime;
		public int MaxBattleTime;
        public float QuestsRewardTimer;
        public float QuestsRewardModifier;
        public int QuestsDailyResetCost;
        public int QuestsRecommendedTaskCount;
        public int QuestsExplorationTasksCount;
        public int QuestsSpecialTasksCount;
        public int QuestsDailyResetInterval;
        public int SpecialQuestPopupTimeoutSeconds;
        public float LoadingAnimationTime;
        public float TroopDeploySpeed;
        public float PowerDelayForWallConstruction;
        public float TroopPressThresholdTime;
        public float TroopPressThresholdDistanceMultiplier;
        public float PinchThresholdTime;
        public float PinchThresholdDistanceMultiplier;
		public int RubyConfirmationThreshold;
	    public bool TutorialActive;
        public int RecommendedTaskHighlightDelay;
        public int SpecialOffersPing;
        public int SuperSpecialOfferActive;
        public int SuperSpecialOfferDelay;
        public int SuperSpecialOfferDelayFirst;
        public int SuperSpecialOfferTimeout;
	    public int LoginBonus;
        public float BaseZoomInSpeed;
        public float BaseZoomOutSpeed;
        public float HomeBaseZoomOffset;
        public float BattleBaseZoomOffset;
        public int MinPlayerNameLength;
        public int MaxPlayerNameLength;

        public bool ProfileUpdated;

        /// <summary>
        /// This maps a ThresholdSeconds value to its ClickRate, and a new dictionary is created on
        /// every deserialization.
        /// </summary>
        public Dictionary<int, ClickRate> ClickRates;
	    public float EndGameDelay;
	    public int SpecialOffersFirstSessionDelay;

        public int StashPopupTimeoutSeconds;
        public int StashPopupShowCount;
        public int StashPopupUnseenPackCount;

        public int RateUsPopupShowCount;
        public int RateUsPopupTimeoutSeconds;

        public int PlayerNameGameplaySeconds;
        public int PlayerNameTimeoutSeconds;

        public int SpecialQuestButtonDelay;
    }

    /// <summary>
    /// LitJson fills this by automatic name mapping, so renaming a field also requires renaming its
    /// key in the network JSON.
    /// </summary>
    public class ConfigNetwork
    {
        public int UpdateInterval;
        public int PingWaitTime;
        public int TelemetryDelay;
        public string TelemetryServer;
		public bool BlockUpdate;
    }

    public class ConfigEditor 
	{
		public LogProfile LogProfile;
	}


	/// <summary>
	/// Its three sections start out null, and LoadConfigCommand.Execute assigns them from the
	/// loaded resources.
	/// </summary>
	public class Config
	{
	    public ConfigGeneral General { get; set; }
	    public ConfigNetwork Network { get; set; }
	    public ConfigEditor Editor { get; set; }
	}
}
