/*
 * Sound-enabled view holding the storage confirmation dialog's three buttons. Its enable and
 * disable overrides only call the base versions, and the mediator wires the buttons.
 */
using jalnemex.strategy.services;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
  public class StorageConfirmationView : SoundView
  {
    [SerializeField] public Button CancelButton;
    [SerializeField] public Button BackgroundButton;
    [SerializeField] public Button AcceptButton;

    protected override void OnEnable()
    {
      base.OnEnable();
    }
    
    protected override void OnDisable()
    {
      base.OnDisable();
    }
  }
}
