/*
 * A mediator that keeps the speed-up token window in sync with the speed-up token service's
 * current target and with the configured token list. OnEnable subscribes to the window's
 * string-keyed events and fills the window once. Update then either closes the window, once the
 * target's end time has passed, or rebuilds the whole window state every frame. The view events
 * become token activation and purchase-confirmation signals, each carrying the service's current
 * target. OnDisable clears the view's listeners, so the next OnEnable subscribes afresh.
 */
using jalnemex;
using jalnemex.core.extensions;
using jalnemex.core.pools;
using jalnemex.core.ui;
using strange.extensions.mediation.impl;
using jalnemex.strategy.scene.userInterface;
using jalnemex.strategy.sound;
using System;
using jalnemex.strategy.localization;
using jalnemex.strategy.services;
using TMPro;
using jalnemex.strategy.speedUpToken;
using jalnemex.strategy.entity;
using jalnemex.core.repositories;
using jalnemex.strategy.vip;

public class SpeedupTokenWindowMediator : UIMediator
{
    [Inject]
    public SpeedupTokenWindow View { get; set; }

    [Inject]
    public SpeedUpTokenService SpeedUpTokenService { get; set; }

    [Inject]
    public UIControllerNew UIController { get; set; }

    [Inject]
    public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

    [Inject]
    public EntityService EntityService { get; set; }

    [Inject]
    public RequestConfirmationPopupSignal RequestConfirmationPopupSignal { get; set; }

    [Inject]
    public SpeedUpTokenActivationRequestedSignal SpeedUpTokenActivationRequestedSignal { get; set; }

    [Inject]
    public LocalizationModel LocalizationModel { get; set; }

    [Inject]
    public Selection Selection { get; set; }

    [Inject]
    public AtlasHelper AtlasHelper { get; set; }

    [Inject]
    public VipService VipService { get; set; }

    [Inject]
    public IComponentRepository<SpeedupTokenConfig, SpeedUpTokenType> SpeedupTokenConfigs { get; set; }

    private void OnEnable()
    {
        if (View != null)
        {
            View.EventDispatcher.Subscribe("CLOSE", HandleCloseButton);
            // A tap on the background closes the window, the same as the close button.
            View.EventDispatcher.Subscribe("BACKGROUND", HandleCloseButton); 
            View.EventDispatcher.Subscribe("FREE_SPEEDUP",  () =>
            {
                // The free speed-up always activates the FreeToken type against the current
                // target.
                SpeedUpTokenActivationRequestedSignal.Dispatch(SpeedUpTokenType.FreeToken, SpeedUpTokenService.GetTarget());
            });
            View.EventDispatcher.Subscribe<SpeedupPanelItem.ViewData>("BUY",(data) =>
            { 
                // The token is recorded in Selection before the purchase confirmation is
                // requested, the same order the stash inventory uses. Unlike the stash, this
                // handler also requests activation right away.
                Selection.SelectedSpeedUpToken = data.Type; 
                RequestConfirmationPopupSignal.Dispatch(ConfirmationType.SpeedUpTokenPurchase);
                SpeedUpTokenActivationRequestedSignal.Dispatch(data.Type, SpeedUpTokenService.GetTarget());
            });
            View.EventDispatcher.Subscribe<SpeedupPanelItem.ViewData>("SPEEDUP",
                (data) => { SpeedUpTokenActivationRequestedSignal.Dispatch(data.Type, SpeedUpTokenService.GetTarget()); });
            SetViewData();
        }
    }

    private void OnDisable()
    {
        if (View != null)
        {
            View.EventDispatcher.ClearListeners();
        }
    }

    private void Update()
    {
        // A null description falls through to SetViewData, which leaves the view as it was.
        TargetDescription description = SpeedUpTokenService.GetTargetDescription();
        // A target whose end time is now or in the past closes the window. For example, an EndTime
        // 2 seconds ago gives -2 here, so the window closes.
        if (description != null && description.EndTime.Subtract(DateTime.Now).TotalSeconds <= 0)
        {
            HandleCloseButton();
        }
        else
        {
            SetViewData();
        }
    }

    private void SetViewData()
    {
        TargetDescription targetDescription = SpeedUpTokenService.GetTargetDescription();
        SpeedUpTargetType speedUpTarget = SpeedUpTokenService.GetTarget();
        // The method returns before any pooled data is allocated, so nothing needs freeing when
        // there is no target.
        if (targetDescription == null)
        {
            return;
        }

        // The window data is borrowed from a shared pool and returned right after SetState.
        // Because this runs every frame, the same instance is reused.
        SpeedupTokenWindow.SpeedupTokenWindowData data = SharedPools.Default<SpeedupTokenWindow.SpeedupTokenWindowData>().Allocate();
        data.MainData = new SpeedupTokenWindowMain.SpeedupTokenWindowMainData();

        // The pooled object's panel list is reused when present, and created otherwise.
        ListExtensions.ClearOrNew(ref data.PanelDatas);
        // When there is no target, a token is only bought. When there is a target, the title says
        // it is also used.
        bool single = speedUpTarget == SpeedUpTargetType.None;
        for (int i = 0; i < SpeedupTokenConfigs.Count(); i++)
        {
            SpeedupTokenConfig description = SpeedupTokenConfigs[i];
            SpeedUpTokenType speedUpTokenType = description.Type;
            int amount = SpeedUpTokenService.GetInventoryAmount(speedUpTokenType);

            int time = 0;
            DateTimeComponent timeComponent = 0;
            TimeSpan timeSpan = TimeSpan.FromSeconds(description.Time);
            // This splits the token's duration into its largest unit and that unit's amount. The
            // unit drives ActiveComponent.
            timeSpan.GetBiggestComponent(out time, out timeComponent);


            // CanSpeedup and CanBuy are mutually exclusive. Owning at least one token enables
            // speed-up, and owning none enables buying.
            SpeedupPanelItem.ViewData panelData = new SpeedupPanelItem.ViewData
            {
                Name = description.Name, Description = description.Description, PriceText = description.Price.ToString(),
                TimeText =  TimeViewExtension.Default.DisplayTime(timeSpan, 0, true, false),
                ActiveComponent = timeComponent,
                BuyButtonText = single ? "Buy" : "Buy & Use",
                CanSpeedup = amount > 0,
                CanBuy = amount <= 0,
                CountText = string.Format(LocalizationModel.GetLocalizedValue(LocalizationTermType.OwnedCLN__0_), amount),
                Type = speedUpTokenType,
            };
            data.PanelDatas.Add(panelData);
        }


        DateTime endTime = targetDescription.EndTime;
        TimeSpan timeLeft = endTime.Subtract(DateTime.Now);

        string timerText = TimeViewExtension.Default.DisplayTime(timeLeft, 3, false, false);

        // The total includes the delta seconds, so the bar measures progress against the extended
        // duration.
        float totalTime = targetDescription.TotalTimeInSeconds + targetDescription.DeltaTimeInSeconds;
        
        // This is the fraction of time elapsed. For example, with a total of 600 and 150 seconds
        // left, the fill is (600 − 150) / 600 = 0.75.
        double fillAmount = (totalTime - timeLeft.TotalSeconds) / totalTime;

        bool speedupEnabled = true;
        
        // The free finish is offered once the time left fits within the VIP free-finish allowance.
        // For example, an allowance of 300 seconds with 200 seconds left gives true.
        bool freeTimeActive = timeLeft.TotalSeconds <= VipService.GetFreeFinishSeconds();

        // Exploration tasks and troops never get the free finish, and their speed-up flag is
        // turned off as well.
        if (speedUpTarget == SpeedUpTargetType.ExplorationTask || speedUpTarget == SpeedUpTargetType.Troops)
        {
            freeTimeActive = false;
            speedupEnabled = false;
        }
        
        string text;
        if (freeTimeActive)
        {
            text = string.Empty;
        }
        else
        {
            // While the free finish is unavailable, the hat shows how much remaining time unlocks
            // it.
            text = string.Format("Available from: {0}", TimeViewExtension.Default.DisplayTime(TimeSpan.FromSeconds(VipService.GetFreeFinishSeconds())));
        }
        
        
        // The sprite is looked up even when IconPath is null, but IconActive hides the icon in
        // that case.
        data.HatData = new SpeedupPanelHat.ViewData
        {
            TimerText = timerText,
            FillAmount = (float)fillAmount,
            Name = targetDescription.Name,
            DescriptionText = targetDescription.DescriptionText,
            FreeTimeText = text,
            Icon = AtlasHelper.GetSprite(targetDescription.IconPath),
            FreeSpeedupActive = freeTimeActive,
            SpeedupEnabled = speedupEnabled,
            IconActive = targetDescription.IconPath != null
        };

        View.SetState(data);
        SharedPools.Default<SpeedupTokenWindow.SpeedupTokenWindowData>().Free(ref data);
    }

    private void HandleCloseButton()
    {
        // Both close events, and the expiry check in Update, end here.
        UIController.Hide(UserInterfaceStateType.SpeedUpTokenInventory);
    }
}
