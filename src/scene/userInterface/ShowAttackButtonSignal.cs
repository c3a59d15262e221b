/*
 * A parameterless signal; when it is dispatched, TutorialHomeMediator makes the home screen's
 * attack button visible.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using jalnemex.strategy.config;
using TMPro;
using jalnemex.strategy.services;
using jalnemex.core.ui;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShowAttackButtonSignal : Signal
    {
    }
}
