/*
 * A Strange view for the alliance welcome panel.
 */
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace jalnemex.strategy.scene.userInterface
{
public class AllianceWelcomeView : View
{
    public AllianceWelcomeView() {}

    /// <summary>
    /// Enable and disable only pass through to the base View, which handles mediator registration.
    /// </summary>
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
