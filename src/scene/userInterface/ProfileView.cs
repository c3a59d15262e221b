/*
 * Passive view for the profile screen. It exposes its buttons to ProfileMediator and writes
 * whatever values it is handed into its texts and icon. It keeps no state and reads no models.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// The player's profile: name, league and trophies, and the running statistics.
    /// </summary>
    public class ProfileView : SoundView
    {
        /// <summary>
        /// Public so the mediator can attach and detach click listeners directly.
        /// </summary>
        [SerializeField] public Button CloseButton;
        [SerializeField] public Button BackgroundButton;

        /// <summary>
        /// The fields under these headers are wired in the editor. A field left unassigned would
        /// fail when its setter runs.
        /// </summary>
        [Header("Player")]
        [SerializeField] private TextMeshProUGUI _nameText;
        [SerializeField] private Image _leagueIcon;
        [SerializeField] private TextMeshProUGUI _leagueNameText;
        [SerializeField] private TextMeshProUGUI _trophiesText;
        [SerializeField] private TextMeshProUGUI _bestTrophiesText;

        [Header("Statistics")]
        [SerializeField] private TextMeshProUGUI _attacksWonText;
        [SerializeField] private TextMeshProUGUI _defencesWonText;
        [SerializeField] private TextMeshProUGUI _troopsDonatedText;
        [SerializeField] private TextMeshProUGUI _troopsReceivedText;
        [SerializeField] private TextMeshProUGUI _goldCollectedText;
        [SerializeField] private TextMeshProUGUI _waterCollectedText;

        /// <summary>
        /// The league name and icon may be empty or null for a player without a league. Whatever
        /// arrives is written as is.
        /// </summary>
        public void SetPlayer(string name, string leagueName, Sprite leagueIcon, int trophies, int bestTrophies)
        {
            _nameText.text = name;
            _leagueNameText.text = leagueName;
            _leagueIcon.sprite = leagueIcon;
            // Every number is formatted through ToSpaceString, so all counts on this screen share
            // one format.
            _trophiesText.text = trophies.ToSpaceString();
            _bestTrophiesText.text = bestTrophies.ToSpaceString();
        }

        /// <summary>
        /// The parameter order is the contract with ProfileMediator's call.
        /// </summary>
        public void SetStatistics(int attacksWon, int defencesWon, int troopsDonated, int troopsReceived, int goldCollected, int waterCollected)
        {
            _attacksWonText.text = attacksWon.ToSpaceString();
            _defencesWonText.text = defencesWon.ToSpaceString();
            _troopsDonatedText.text = troopsDonated.ToSpaceString();
            _troopsReceivedText.text = troopsReceived.ToSpaceString();
            _goldCollectedText.text = goldCollected.ToSpaceString();
            _waterCollectedText.text = waterCollected.ToSpaceString();
        }
    }
}
