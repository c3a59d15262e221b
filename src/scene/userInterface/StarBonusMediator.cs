/*
 * Shows the star bonus for the player's current league. It looks up the league's reward in the
 * injected "STAR" repository and gives the view one row per price entry. Each row shows the
 * currency icon and the amount raised by ResearchService's win bonus. The values are computed
 * once, at registration. Every button hides the StarBonus state.
 */
using jalnemex.core.repositories;
using jalnemex.strategy.core.commerce;
using jalnemex.strategy.currency;
using jalnemex.strategy.entity.laboratory;
using jalnemex.strategy.league;
using jalnemex.strategy.player;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// Shows the star bonus just granted: the current league's star rewards, raised by the win
    /// bonus research as they were when paid out. Every button closes it.
    /// </summary>
    public class StarBonusMediator : Mediator
    {
        [Inject] public StarBonusView View { get; set; }
        [Inject] public UIControllerNew UIController { get; set; }
        [Inject] public PlayerModel PlayerModel { get; set; }
        [Inject] public ResearchService ResearchService { get; set; }
        [Inject] public CurrencySetModel CurrencySetModel { get; set; }
        [Inject] public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }
        /// <summary>
        /// The "STAR" name picks which LeagueBonusReward repository is injected.
        /// </summary>
        [Inject("STAR")] public IComponentRepository<LeagueBonusReward, LeagueAddress> LeagueBonusRewards { get; set; }

        public override void OnRegister()
        {
            // Keyed by the current LeagueAddress. A league with no reward yields null.
            var reward = LeagueBonusRewards.GetByOwner(PlayerModel.League.Current);
            // A missing reward becomes a count of 0, so no rows are shown and the loop below never
            // touches the null reward.
            var count = reward != null ? reward.Price.Count : 0;
            // Must come before the SetReward calls, which address rows 0 to count − 1.
            View.SetRewardCount(count);
            for (int i = 0; i < count; i++)
            {
                Price item = reward.Price[i];
                // The icon comes from CurrencySetModel by the price's currency type. The shown
                // amount passes through GetIncreasedWinBonus rather than the raw item.Amount.
                View.SetReward(i, CurrencySetModel.GetIcon(item.Type, false), ResearchService.GetIncreasedWinBonus(item.Amount));
            }

            View.OkButton.onClick.AddListener(HandleClose);
            View.CloseButton.onClick.AddListener(HandleClose);
            View.BackgroundButton.onClick.AddListener(HandleClose);
            View.ButtonClicked += HandleSound;
        }

        public override void OnRemove()
        {
            View.OkButton.onClick.RemoveListener(HandleClose);
            View.CloseButton.onClick.RemoveListener(HandleClose);
            View.BackgroundButton.onClick.RemoveListener(HandleClose);
            View.ButtonClicked -= HandleSound;
        }

        private void HandleClose()
        {
            UIController.Hide(UserInterfaceStateType.StarBonus);
        }

        private void HandleSound(UISoundType type)
        {
            PlaySoundTypeSignal.Dispatch(type);
        }
    }
}
