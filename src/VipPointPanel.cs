/*
 * Shows one VIP points offer: its name, point amount, description, owned count and price, with an
 * icon chosen by the size of the point amount. Button listeners are attached in OnEnable and
 * removed in OnDisable. Each click is forwarded to the ActivateClicked or BuyClicked delegate when
 * one is set. SetCount decides which of the two buttons is shown and calls the inherited
 * AnimateCount when the count changes.
 */
using System;
using jalnemex.strategy.sound;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VipPointPanel : AnimationCount
{
    [SerializeField]
    private Sprite _smallSprite;
    [SerializeField]
    private Sprite _mediumSprite;
    [SerializeField]
    private Sprite _largeSprite;
    [SerializeField]
    private Image _iconImage;
    [SerializeField]
    private TextMeshProUGUI NameText;
    [SerializeField]
    private TextMeshProUGUI PointAmountText;
    [SerializeField]
    private TextMeshProUGUI DescriptionText;
    [SerializeField]
    private TextMeshProUGUI CountText;
    [SerializeField]
    private TextMeshProUGUI PriceText;
    [SerializeField]
    private TextMeshProUGUI ActivateButtonTitle;
    [SerializeField]
    private Button          ActivateButton;
    [SerializeField]
    private Button          BuyButton;

    /// <summary>
    /// Plain delegates with no arguments; the owner assigns them with += and -=, so several
    /// handlers can be chained.
    /// </summary>
    public Action ActivateClicked;
    public Action BuyClicked;

    /// <summary>
    /// The last count shown, used only to detect a change. It starts at 0, so a first call with a
    /// nonzero count counts as a change.
    /// </summary>
    private int _count;
    void OnEnable()
    {
        ActivateButton.onClick.AddListener(OnActivateClick);
        BuyButton.onClick.AddListener(OnBuyClick);
    }

    void OnDisable()
    {
        ActivateButton.onClick.RemoveListener(OnActivateClick);
        BuyButton.onClick.RemoveListener(OnBuyClick);
    }

    private void OnActivateClick()
    {
        if (ActivateClicked != null)
        {
            ActivateClicked();
        }
    }

    private void OnBuyClick()
    {
        if (BuyClicked != null)
        {
            BuyClicked();
        }
    }

    public void SetName(string name)
    {
        NameText.text = name;
    }

    public void SetPointAmount(int pointAmount)
    {
        PointAmountText.text = pointAmount.ToSpaceString();

        // The int is compared against float bounds. Up to 450 gives the small icon, 451 to 90000
        // the medium one, and anything above the large one. For example, 450 → small, 1000 →
        // medium, 90001 → large.
        if (pointAmount <= 450f)
        {
            _iconImage.sprite = _smallSprite;
        }
        else if (pointAmount <= 90000f)
        {
            _iconImage.sprite = _mediumSprite;
        }
        else
        {
            _iconImage.sprite = _largeSprite;
        }
    }

    public void SetDescription(string description)
    {
        DescriptionText.text = description;
    }

    public void SetCount(string countFormat, int count, bool onlyBuy, bool animate)
    {
        // countFormat is a composite format string whose {0} receives the count.
        CountText.text = string.Format(countFormat, count);

        if (_count != count)
        {
            // Passes the caller's animate flag and the count text's transform on to the inherited
            // AnimateCount.
            AnimateCount(animate, CountText.transform);
        }

        _count = count;
        
        // Exactly one button is visible: Buy when nothing is owned or onlyBuy is set, Activate
        // otherwise. For example, count 2 without onlyBuy shows Activate, and count 0 shows Buy.
        BuyButton.gameObject.SetActive(count <= 0 || onlyBuy);
        ActivateButton.gameObject.SetActive(count > 0 && !onlyBuy);
    }

    public void SetPrice(int price)
    {
        PriceText.text = price.ToSpaceString();

    }

    /// <summary>
    /// The title text is written into ActivateButtonTitle.
    /// </summary>
    public void SetBuyButtonTitle(string title)
    {
        ActivateButtonTitle.text = title;
    }
}
