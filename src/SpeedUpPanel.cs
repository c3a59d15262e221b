/*
 * One purchasable speed-up token row. It shows the token's name, its duration as text with a
 * minute, hour or day icon, its description, owned count, price and button title, and it exposes
 * Speed Up and Buy clicks as public actions. SetCount decides which of the two buttons is visible.
 * Through the AnimationCount base class, SetCount also triggers a count animation whenever the
 * number shown changes.
 */
using jalnemex;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpPanel : AnimationCount
{
    public Action SpeedUpClicked;
    public Action BuyClicked;

    [SerializeField]
    private Sprite _minuteSprite;
    [SerializeField]
    private Sprite _hourSprite;
    [SerializeField]
    private Sprite _daySprite;
    [SerializeField]
    private Image _iconImage;
    [SerializeField]
    private TextMeshProUGUI NameText;
    [SerializeField]
    private TextMeshProUGUI TimeText;
    [SerializeField]
    private TextMeshProUGUI DescriptionText;
    [SerializeField]
    private TextMeshProUGUI CountText;
    [SerializeField]
    private TextMeshProUGUI PriceText;
    [SerializeField]
    private TextMeshProUGUI SpeedUpButtonTitle;
    [SerializeField]
    private Button SpeedUpButton;
    [SerializeField]
    private Button BuyButton;

    /// <summary>
    /// This formatter is created once per panel and used by SetTime.
    /// </summary>
    TimeViewExtension _timeFormatter = new TimeViewExtension();
    /// <summary>
    /// Holds the count last passed to SetCount. It starts at 0, so the first nonzero count counts
    /// as a change.
    /// </summary>
    private int _count = 0;
    
    private void OnEnable()
    {
        SpeedUpButton.onClick.AddListener(OnSpeedUpClick);
        BuyButton.onClick.AddListener(OnBuyClick);
    }

    protected override void OnDisable()
    {
        // The base class disable runs before the button listeners are removed.
        base.OnDisable();
        
        SpeedUpButton.onClick.RemoveListener(OnSpeedUpClick);
        BuyButton.onClick.RemoveListener(OnBuyClick);
    }

    private void OnSpeedUpClick()
    {
        if (SpeedUpClicked != null)
        {
            SpeedUpClicked();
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

    public void SetTime(float time)
    {
        TimeText.text = _timeFormatter.DisplayTime(TimeSpan.FromSeconds(time));

        // 3600 seconds is an hour and 86400 is a day. For example, 5400 seconds gets the hour
        // sprite, while 90000 seconds gets the day sprite.
        if (time < 3600)
        {
            _iconImage.sprite = _minuteSprite;
        }
        else if (time < 86400)
        {
            _iconImage.sprite = _hourSprite;
        }
        else
        {
            _iconImage.sprite = _daySprite;
        }
    }

    public void SetDescription(string description)
    {
        DescriptionText.text = description;
    }

    public void SetCount(string countFormat, int count, bool onlyBuy, bool animate)
    {
        CountText.text = string.Format(countFormat, count);

        // The animation is requested only when the count differs from the previous call. The
        // animate flag is still passed through, so the base class receives it.
        if (_count != count)
        {
            AnimateCount(animate, CountText.transform);
        }
        
        _count = count;

        // Exactly one of the two buttons is active at a time. With a count of 2 and onlyBuy false,
        // Speed Up shows. With a count of 0, or when onlyBuy is true, Buy shows.
        BuyButton.gameObject.SetActive(count <= 0 || onlyBuy);
        SpeedUpButton.gameObject.SetActive(count > 0 && !onlyBuy);
    }

    public void SetPrice(int price)
    {
        PriceText.text = price.ToString();
    }

    public void SetBuyButtonTitle(string title)
    {
        SpeedUpButtonTitle.text = title;
    }
}
