/*
 * Shows one unlocked entity as an icon, a description, an upgrade count, an info button and either
 * an "xN" count or a "new" badge. SetViewData applies a whole ViewData struct at once, and the
 * smaller setters change a single part. ShowNew hides the count and shows the new panel, and only
 * SetViewData can turn them back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

    public class UnlockedEntityPanelView : MonoBehaviour
    {
        /// <summary>
        /// Holds every value SetViewData applies in one call; ID is kept untyped and copied onto
        /// the view's own ID field.
        /// </summary>
        public struct ViewData
        {
            public string CountText;
            public bool DisplayNew;
            public string NewText;
            public Sprite Sprite;
            public string Description;
            public object ID;
            public bool InfoActive;
            public bool UpgradeInfoActive;
            public int UpgradeCount;
        }

        [SerializeField]
        private TextMeshProUGUI countText;
        [SerializeField]
        private Image iconImage;
        [SerializeField] private GameObject UpgradeInfo;
        [SerializeField]
        public Button InfoButton;

        
        [Header("New")]
        [SerializeField] 
        private GameObject NewPanel;
        [SerializeField] private TextMeshProUGUI NewText;
        [SerializeField] private TextMeshProUGUI Description;
        [SerializeField] private TextMeshProUGUI UpgradeCount;
        public object ID;

        public void SetNew(string newText)
        {
            countText.text = newText;
        }
        
        public void SetCount(int count)
        {
            // Prefixes the number with x, e.g. count 3 shows "x3".
            countText.text = $"x{count}";
            
        }
        
        public void SetSprite(Sprite sprite)
        {
            iconImage.sprite = sprite;
        }

        /// <summary>
        /// Nothing else here re-enables the count label afterwards except SetViewData with
        /// DisplayNew false.
        /// </summary>
        public void ShowNew(string localizedText)
        {
            NewPanel.SetActive(true);
            countText.gameObject.SetActive(false);
            NewText.text = localizedText;
        }

        public void SetViewData(ViewData viewData)
        {
            NewText.text = viewData.NewText;
            countText.text = viewData.CountText;
            Description.text = viewData.Description;
            // DisplayNew selects exactly one of the count label or the new panel, never both.
            countText.gameObject.SetActive(!viewData.DisplayNew);
            NewPanel.SetActive(viewData.DisplayNew); 
            iconImage.sprite = viewData.Sprite; 
            InfoButton.gameObject.SetActive(viewData.InfoActive);
            ID = viewData.ID;
            // Plain number without the x prefix, e.g. 2 shows "2".
            UpgradeCount.text = viewData.UpgradeCount.ToString();
            UpgradeInfo.SetActive(viewData.UpgradeInfoActive);
        }
    }
