/*
 * Description panel view that turns off self-management, so the base View lifecycle hooks run for
 * it.
 */
namespace jalnemex.strategy.scene.userInterface
{
using jalnemex.strategy.entity;
using jalnemex.core;
using jalnemex.strategy.scene;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using jalnemex.strategy.army;
using jalnemex.core.repositories;
using strange.extensions.mediation.impl;

public class ArmyGroundUnitDescriptionPanelView : BaseDescriptionPanelView
{
    /// <summary>
    /// Returning false makes BaseUiView forward Awake, OnEnable and Start to the base View.
    /// </summary>
    public override bool SelfManaged
    {
        get { return false; }
    }
}
}
