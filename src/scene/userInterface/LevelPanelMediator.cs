/*
 * Keeps the level panel in step with the experience and profile models. Every frame, and on
 * experience, level and name signals, it writes experience, level, max-level state and player name
 * into LevelPanelView. A level change also starts the view's level-up animation. OnRegister adds
 * the signal listeners and OnRemove removes them.
 */
using jalnemex.strategy.experience;
using jalnemex.strategy.playerProfile.controller;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
	public class LevelPanelMediator : Mediator
	{
		[Inject] public LevelPanelView  View { get; set; }
		[Inject] public ExperienceSetModel ExperienceSetModel { get; set; }
		[Inject] public PlayerExperienceChangedSignal PlayerExperienceChangedSignal { get; set; }
		[Inject] public PlayerLevelChangedSignal PlayerLevelChangedSignal { get; set; }
		[Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
		[Inject] public PlayerNameChangedSignal PlayerNameChangedSignal { get; set; }

		public override void OnRegister()
		{
			PlayerExperienceChangedSignal.AddListener(HandleExperienceChanged);
			PlayerLevelChangedSignal.AddListener(HandlePlayerLevelChangedSignal);
			PlayerNameChangedSignal.AddListener(HandlePlayerNameChangedSignal);
		}

		public override void OnRemove()
		{
			PlayerExperienceChangedSignal.RemoveListener(HandleExperienceChanged);
			PlayerLevelChangedSignal.RemoveListener(HandlePlayerLevelChangedSignal);
			PlayerNameChangedSignal.RemoveListener(HandlePlayerNameChangedSignal);
		}

		/// <summary>
		/// The animate flag is not used; the refresh is the same either way.
		/// </summary>
		private void HandleExperienceChanged(bool animate)
		{
			UpdatePlayerExperience();
		}

		private void HandlePlayerLevelChangedSignal()
		{
			UpdatePlayerExperience();
			View.AnimateLevelUp();
		}

		private void HandlePlayerNameChangedSignal(string name)
		{
			View.SetPlayerName(name);
		}

		/// <summary>
		/// The per-frame refresh keeps the panel current even when no signal fires.
		/// </summary>
		private void Update()
		{
			UpdatePlayerExperience();
		}

		private void UpdatePlayerExperience()
		{
			var accumulatedExperienceAtCurrentLevel = ExperienceSetModel.GetCurrentLevelAccumulatedExperience();
			var experienceNeededForNextLevel = ExperienceSetModel.GetRequiredExperienceForNextLevel();
			var maxLevelReached = ExperienceSetModel.IsMaxLevelReached();
			// SetLevelMaxReached must follow SetExperience. At max level it blanks the text and
			// sets the fill to 1, which SetExperience would otherwise overwrite. Below max it
			// leaves text such as "50/200" and a 0.25 fill.
			View.SetExperience(accumulatedExperienceAtCurrentLevel, experienceNeededForNextLevel);
			View.SetLevel(ExperienceSetModel.Level.ToString());
			View.SetLevelMaxReached(maxLevelReached);
			View.SetPlayerName(PlayerProfileModel.Name);
		}
	}
}
