/*
 * Fills the profile screen once, at registration. It takes the name from PlayerProfileModel, the
 * league and trophies from PlayerModel, the league details from LeagueModel, and the counters from
 * StatisticsModel. Values changing while the screen is open are not reflected until it is
 * registered again. Close and background both hide the Profile state.
 */
using jalnemex.strategy.league;
using jalnemex.strategy.player;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Fills the profile from the player's profile, league and statistics when it opens.
    /// </summary>
    public class ProfileMediator : Mediator
    {
        [Inject] public ProfileView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlayerProfileModel PlayerProfileModel { get; set; }
        [Inject] public PlayerModel PlayerModel { get; set; }
        [Inject] public LeagueModel LeagueModel { get; set; }
        [Inject] public StatisticsModel StatisticsModel { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

        public override void OnRegister()
        {
            // League holds both the current league address and the trophy counts passed below.
            var league = PlayerModel.League;
            // A player not yet placed in a league shows no league name or icon.
            var leagueInfo = league.Current.Empty ? null : LeagueModel.GetLeague(league.Current);
            View.SetPlayer(PlayerProfileModel.Name,
                           leagueInfo != null ? string.Format("{0} {1}", leagueInfo.Name, RomanNumber.FromInt(leagueInfo.Address.Division)) : string.Empty,
                           leagueInfo != null ? Resources.Load<Sprite>(leagueInfo.IconPath) : null,
                           league.Trophies,
                           league.AllTimeBestTrophies);
            // Arguments are positional ints, and their order must match SetStatistics exactly.
            // Swapping two would mislabel them with no error.
            View.SetStatistics(StatisticsModel.AttacksWon,
                               StatisticsModel.DefencesWon,
                               StatisticsModel.TroopsDonated,
                               StatisticsModel.TroopsReceived,
                               StatisticsModel.TotalGoldCollected,
                               StatisticsModel.TotalWaterCollected);

            View.CloseButton.onClick.AddListener(HandleClose);
            // Tapping outside the panel closes it the same way as the close button.
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.ButtonClicked += HandleSound;
        }

        public override void OnRemove()
        {
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.Profile);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
