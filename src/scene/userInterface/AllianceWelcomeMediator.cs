/*
 * Pairs the alliance welcome view with a mediator that has an empty constructor and empty register
 * and remove hooks.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
public class AllianceWelcomeMediator : Mediator
{
    /// <summary>
    /// Filled by injection when the mediator is created for its view.
    /// </summary>
    [Inject]
    public AllianceWelcomeView View { get; set; }
    
    
    public AllianceWelcomeMediator() {}

    public override void OnRegister()
    {
        
    }

    public override void OnRemove()
    {
        
    }
}
}
