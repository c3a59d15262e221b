/*
 * Shows an army entity's info popup. The mediator passes in header text and three prefab paths,
 * and each path is loaded from Resources and placed under its own container. The close button and
 * the background button both raise CloseButtonClicked. Their listeners are added on enable and
 * removed on disable.
 */
using System;
using DG.Tweening;
using jalnemex.strategy.entity;
using jalnemex.strategy.localization;
using jalnemex.strategy.services;
using jalnemex.strategy.sound;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using TMPro;

namespace jalnemex.strategy.scene.userInterface
{
public class ArmyEntityInfoView : SoundView
{
  public event Action CloseButtonClicked;

  [SerializeField] private Button closeButton;

  [SerializeField] private Button backgroundButton;
    
  [SerializeField] private TextMeshProUGUI entityHeaderText;
  [SerializeField] private TextMeshProUGUI entityNameText;
   
  [SerializeField] private Transform _statisticPanelsParent;
  [SerializeField] private Transform _descriptionPanelsParent;
  [SerializeField] private Transform _imagePanelsParent;
  
  protected override void OnEnable()
  {
    base.OnEnable();
    
      closeButton.onClick.AddListener(OnCloseButtonClicked);
      backgroundButton.onClick.AddListener(OnCloseButtonClicked);
  }

  /// <summary>
  /// Removes the same listeners OnEnable added, so re-enabling does not register a second copy.
  /// </summary>
  private void OnDisable()
  {
      closeButton.onClick.RemoveListener(OnCloseButtonClicked);
      backgroundButton.onClick.RemoveListener(OnCloseButtonClicked);
  }

  private void OnCloseButtonClicked()
  {
    // The null check keeps a click from throwing when no mediator has subscribed.
    if (CloseButtonClicked != null)
    {
      CloseButtonClicked();
    }
  }

  internal void SetEntityHeader(string name, string level)
  {
      // Given name "X" and level "Level 3", the header reads "X Level 3", and the name field shows
      // "X" alone.
      entityHeaderText.text = string.Format("{0} {1}", name, level);
      entityNameText.text = name;
  }

  internal void LoadStatisticsPrefabPanel(string prefabPath)
  {
      LoadPrefabPanel(prefabPath, _statisticPanelsParent);
  }

  internal void LoadDescriptionPrefabPanel(string prefabPath)
  {
      LoadPrefabPanel(prefabPath, _descriptionPanelsParent);
  }

  internal void LoadImagePrefabPanel(string prefabPath)
  {
      LoadPrefabPanel(prefabPath, _imagePanelsParent);
  }

  private void LoadPrefabPanel(string prefabPath, Transform parent)
  {
      Debug.Log("prefabPath " + prefabPath);
      
      GameObject panelPrefab = Resources.Load<GameObject>(prefabPath);

    // A path with no matching resource yields null, and nothing is created or reported beyond the
    // log line above.
    if (panelPrefab != null)
    {
      GameObject panelObj = Instantiate(panelPrefab);

      // SetParent keeps the world position by default, so the prefab's local position and scale
      // are then copied back to place the panel as authored inside the container.
      panelObj.transform.SetParent(parent);

      panelObj.transform.localPosition = panelPrefab.transform.localPosition;
      panelObj.transform.localScale = panelPrefab.transform.localScale;
    }

  }
}
}
