/*
 * Mediator for the storage confirmation dialog. The cancel and background buttons hide the dialog,
 * and accept asks StashController to show the storage upgrade for the currency held in Selection.
 * Button listeners are added at registration and removed at removal.
 */
using jalnemex.strategy.currency;
using jalnemex.strategy.playerStash;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using strange.extensions.mediation.impl;
using UnityEngine.Events;

namespace jalnemex.strategy.scene.userInterface
{
  public class StorageConfirmationMediator : Mediator
  {
    [Inject]
    public StorageConfirmationView View { get; set; }
    
    [Inject]
    public UIControllerNew UIController { get; set; }

    [Inject]
    public StashController StashController { get; set; }

    [Inject]
    public PlaySoundTypeSignal PlaySoundTypeSignal { get; set; }

    [Inject]
    public Selection Selection { get; set; }

    public override void OnRegister()
    {
      View.CancelButton.onClick.AddListener(HandleClose);
      View.BackgroundButton.onClick.AddListener(HandleClose);
      View.AcceptButton.onClick.AddListener(HandleAccept);
    }

    public override void OnRemove()
    {
      View.CancelButton.onClick.RemoveListener(HandleClose);
      View.BackgroundButton.onClick.RemoveListener(HandleClose);
      View.AcceptButton.onClick.RemoveListener(HandleAccept);
    }

    private void HandleClose()
    {
      UIController.Hide(UserInterfaceStateType.StorageConfirmation);
    }

    /// <summary>
    /// Accept does not hide the dialog here. The currency has to be chosen in
    /// Selection.SelectedStashCurrency before accept is pressed.
    /// </summary>
    private void HandleAccept()
    {
      CurrencyType currency = Selection.SelectedStashCurrency;
      StashController.ShowStorageUpgrade(currency);
    }

    private void HandleSound(UISoundType type)
    {
      PlaySoundTypeSignal.Dispatch(type);
    }
  }
}
