/*
 * Opens and closes full screens and popups by name. Each is loaded from a Resources prefab folder
 * into a UI container, and the state is recorded in the shared UIData. Switch replaces the current
 * screen, Show stacks a popup, and Hide removes one and makes the last remaining popup current.
 * Every open and close first picks the container, may toggle the main camera, then reuses an
 * existing child by name or instantiates a new one. Siblings are then reordered so that fixed
 * overlay types stay on top, and UIService and PopupSwitchedSignal are told of each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalnemex.core.extensions;
using jalnemex.core.repositories;
using jalnemex.core.ui;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.main;
using jalnemex.strategy.settings;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using Object = UnityEngine.Object;

namespace jalnemex.strategy.scene.userInterface
{
  public class UIControllerNew
  {
    /// <summary>
    /// Prefabs are loaded from this folder joined with the enum name, for example
    /// "prefabs/userInterface/screens/Home".
    /// </summary>
    private const string SCREEN_PREFAB_PATH = "prefabs/userInterface/screens/";

    /// <summary>
    /// Set only by the constructor, and used only while the SceneLoading screen is the target.
    /// </summary>
    private GameObject _mainContextUiContainer;
    private Camera _mainContextUiCamera;

    /// <summary>
    /// The container that the next lookup, load or reorder works in. UpdateUiContainer reassigns it
    /// before each open and close, so it reflects the last screen touched.
    /// </summary>
    private GameObject _uiContainer;

    /// <summary>
    /// Looks up "UI/SafeArea" and "UserInterfaceCamera" under the first context's view when that
    /// context is a MainContext. Any missing piece leaves its field null, and SceneLoading then
    /// falls back to the regular containers.
    /// </summary>
    public UIControllerNew()
    {
      MainContext mainContext = Context.firstContext as MainContext;
      if (mainContext != null)
      {
        GameObject gameObject = mainContext.contextView as GameObject;

        if (gameObject != null)
        {
          var safeArea = gameObject.transform.Find("UI/SafeArea");

          if (safeArea != null)
            _mainContextUiContainer = safeArea.gameObject;
          
          var mainUiCamera = gameObject.transform.Find("UserInterfaceCamera");

          if (mainUiCamera != null)
            _mainContextUiCamera = mainUiCamera.GetComponent<Camera>();
        }
      }
    }

    [Inject("MAIN-UI")]
    public GameObject MainContextView { get; set; }

    [Inject("UI")]
    public GameObject ContextView { get; set; }

    [Inject]
    public UIData UIData { get; set; }

    [Inject]
    public UIService UIService { get; set; }

      [Inject]
      public CameraModel CameraModel { get; set; }

      [Inject] 
      public PopupSwitchedSignal PopupSwitchedSignal { get; set; }

    public void Switch(UserInterfaceStateType screenType)
    {
      if (UIData.ScreenTypes.Contains(screenType))
      {
        // Switching to the screen already shown does nothing.
        if (UIData.CurrentScreen == screenType) return;

        string screenName = screenType.ToString();

        // Depth 4 takes effect only when the screen is SceneLoading and the main-context camera
        // was found.
        UpdateUiContainer(screenName, 4);

        TryToggleMainCamera(screenType, false);

        // An existing child with this name is reactivated and moved last. Otherwise a new instance
        // is loaded and placed first, behind its siblings.
        bool result = TrySetActive(screenName);

        if (!result)
        {
          GameObject obj = Load(screenName);

          if (obj != null) obj.transform.SetAsFirstSibling();
        }

        UIService.DidLoadScreen(screenType);

        // The outgoing screen is unloaded only after the new one is in place. On the first Switch,
        // CurrentScreen is None, and Unload returns false unless a child named "None" exists.
        if (Unload(UIData.CurrentScreen))
        {
          UIService.DidUnloadScreen(UIData.CurrentScreen);
        }

        UIData.CurrentScreen = screenType;
      }
      else
      {
        Debug.Log("UIControllerNew :: screen = " + screenType + " is not defined as a screen");
      }
    }

    public void Show(UserInterfaceStateType screenType)
    {
      if (UIData.PopupTypes.Contains(screenType))
      {
        // A popup that is already open is not loaded again, so calling Show for it neither
        // reorders it nor signals.
        if (UIData.CurrentPopup == screenType || UIData.ActivePopups.Contains(screenType)) return;

        LoadPopup(screenType);
      }
      else
      {
        Debug.Log("UIControllerNew :: screen = " + screenType + " is not defined as a popup");
      }
    }

    public void HideMultiple(UserInterfaceStateType screenType, UserInterfaceStateType screenType1, UserInterfaceStateType screenType2)
    {
      HideMultiple(screenType, screenType1);
      Hide(screenType2);
    }

    public void HideMultiple(UserInterfaceStateType screenType, UserInterfaceStateType screenType1)
    {
      Hide(screenType);
      Hide(screenType1);
    }

    public void Hide(UserInterfaceStateType screenType)
    {
      // Only popups in ActivePopups are unloaded, and any other type changes nothing. Example:
      // with [ShopMenu, EntityInfo] open, hiding EntityInfo makes ShopMenu current, and hiding
      // ShopMenu next sets None.
      if (UnloadPopup(screenType))
      {
        if (UIData.ActivePopups.Count == 0)
        {
          UIData.CurrentPopup = UserInterfaceStateType.None;
        }
        else
        {
          UIData.CurrentPopup = UIData.ActivePopups[UIData.ActivePopups.Count - 1];
        }

        UpdateOrder();
      }
    }

    public void HideCurrentPopup()
    {
      if (UIData.CurrentPopup != UserInterfaceStateType.None)
      {
        Hide(UIData.CurrentPopup);
      }
    }

    /// <summary>
    /// Unloads only the current popup and clears CurrentPopup. Any other entries remain in
    /// ActivePopups.
    /// </summary>
    public void HideAll()
    {
      if (UIData.CurrentPopup != UserInterfaceStateType.None)
      {
        UnloadPopup(UIData.CurrentPopup);

        UIData.CurrentPopup = UserInterfaceStateType.None;
      }
    }

    private void LoadPopup(UserInterfaceStateType screenType)
    {
      string screenName = screenType.ToString();

      UpdateUiContainer(screenName, 4);

      TryToggleMainCamera(screenType, false);

      bool result = TrySetActive(screenName);

      if (!result)
      {
        GameObject obj = Load(screenName);

        // New popups go last so they draw above earlier ones, and UpdateOrder then lifts the fixed
        // overlay types above them.
        if (obj != null) obj.transform.SetAsLastSibling();
      }

      // This guard keeps each type at most once in the stack.
      if (!UIData.ActivePopups.Contains(screenType))
      {
        UIData.ActivePopups.Add(screenType);
      }

      UIData.CurrentPopup = screenType;
      UpdateOrder();

      // ToArray gives listeners a snapshot rather than the live list.
      PopupSwitchedSignal.Dispatch(UIData.ActivePopups.ToArray());
      UIService.DidLoadPopup(screenType);
    }

    /// <summary>
    /// Returns false without creating anything when no container is set or when no child has that
    /// name.
    /// </summary>
    private bool TrySetActive(string screenName, bool active = true)
    {
      if (_uiContainer == null) return false;

      Transform screen = _uiContainer.transform.Find(screenName);

      if (screen == null) return false;

      screen.gameObject.SetActive(active);
      screen.SetAsLastSibling();

      return true;
    }

    private void TryToggleMainCamera(UserInterfaceStateType screen, bool active)
    {
      // Acts only for types in RequiresMainCameraDisabling: the game camera and a "Home" object
      // under the container are hidden on open and shown again on unload.
      if (_uiContainer == null || !UIData.RequiresMainCameraDisabling.Contains(screen)) return;

      CameraModel.Camera.TrySetGameObjectActive(active);
      _uiContainer.transform.FindInHeirarchy("Home", true).TrySetGameObjectActive(active);
    }

    private GameObject Load(string screenName)
    {
      string path = string.Format("{0}{1}", SCREEN_PREFAB_PATH, screenName);

      GameObject screenPrefab = Resources.Load(path) as GameObject;

      if (screenPrefab != null)
      {
        GameObject screenObj = Object.Instantiate(screenPrefab);

        // Naming the instance after the screen lets later lookups find it by name; otherwise
        // Instantiate would append "(Clone)".
        screenObj.name = screenName;

        // Without a container, the object stays at the scene root.
        if (_uiContainer != null) screenObj.transform.SetParent(_uiContainer.transform);

        // Copying the transform and rect values from the prefab restores its authored layout after
        // reparenting.
        screenObj.transform.localPosition = screenPrefab.transform.localPosition;
        screenObj.transform.localScale = screenPrefab.transform.localScale;
        screenObj.GetComponent<RectTransform>().anchoredPosition = screenPrefab.GetComponent<RectTransform>().anchoredPosition;
        screenObj.GetComponent<RectTransform>().sizeDelta = screenPrefab.GetComponent<RectTransform>().sizeDelta;

        return screenObj;
      }

      return null;
    }

    /// <summary>
    /// Returns true whenever the type was in ActivePopups. The list is updated and listeners are
    /// told even if no matching object was found to unload.
    /// </summary>
    private bool UnloadPopup(UserInterfaceStateType screenType)
    {
      if (UIData.ActivePopups.Contains(screenType))
      {
        Unload(screenType);

        UIData.ActivePopups.Remove(screenType);
        UIService.DidUnloadPopup(screenType);
        
        PopupSwitchedSignal.Dispatch(UIData.ActivePopups.ToArray());

        return true;
      }

      return false;
    }

    private bool Unload(UserInterfaceStateType screenType)
    {
      string screenName = screenType.ToString();

      // Depth 0 resets the main-context camera when SceneLoading is unloaded.
      UpdateUiContainer(screenName, 0);

      TryToggleMainCamera(screenType, true);

      if (_uiContainer == null) return false;

      Transform container = _uiContainer.transform.Find(screenName);

      if (container == null) return false;

      GameObject screenObj = container.gameObject;

      // Types in NonDestroyable are only deactivated, so TrySetActive can reuse them later. Other
      // types lose their hints and are destroyed at once.
      if (UIData.NonDestroyable.Contains(screenType))
      {
        screenObj.gameObject.SetActive(false);

        return true;
      }

      var mediator = screenObj.GetComponent<UIMediator>();

      if (mediator != null) mediator.RemoveHints();

      Object.DestroyImmediate(screenObj);

      return true;
    }

    private void UpdateUiContainer(string screenName, int depth = 0)
    {
      // Only SceneLoading uses the main context's container. Every other name uses the SafeArea of
      // the injected UI view, or, when that is absent, the SafeArea of the main UI view.
      if (screenName == UserInterfaceStateType.SceneLoading.ToString() && _mainContextUiContainer != null)
      {
        _uiContainer = _mainContextUiContainer;

        if (_mainContextUiCamera != null)
          _mainContextUiCamera.depth = depth;
      }
      else if (ContextView != null)
      {
        _uiContainer = ContextView.transform.Find("SafeArea").gameObject;
      }
      else
      {
        _uiContainer = MainContextView.transform.Find("SafeArea").gameObject;
      }
    }

    /// <summary>
    /// Each call moves the named object last, so later entries end up above earlier ones:
    /// UpdateGame is topmost, then Reload, then ConnectionLost, and so on. Names with no object are
    /// skipped.
    /// </summary>
    private void UpdateOrder()
    {
      SetAtLastIfExists(UserInterfaceStateType.CharacterDialog.ToString());

      SetAtLastIfExists(UserInterfaceStateType.EnemyRaid.ToString());

      SetAtLastIfExists(UserInterfaceStateType.VipLevelUp.ToString());
      
      SetAtLastIfExists(UserInterfaceStateType.RestoreSave.ToString());
      SetAtLastIfExists(UserInterfaceStateType.SpecialOffers.ToString());
            
      SetAtLastIfExists(UserInterfaceStateType.SimpleLoading.ToString());
      SetAtLastIfExists(UserInterfaceStateType.SceneLoading.ToString());

      SetAtLastIfExists(UserInterfaceStateType.Alerts.ToString());
      SetAtLastIfExists(UserInterfaceStateType.Privacy.ToString());
      SetAtLastIfExists(UserInterfaceStateType.ConfirmExit.ToString());
      SetAtLastIfExists(UserInterfaceStateType.Disconnect.ToString());
      SetAtLastIfExists(UserInterfaceStateType.ConnectionLost.ToString());
      SetAtLastIfExists(UserInterfaceStateType.Reload.ToString());
      SetAtLastIfExists(UserInterfaceStateType.UpdateGame.ToString());
    }

    private void SetAtLastIfExists(string name)
    {
      if (_uiContainer != null)
      {
        var parent = _uiContainer.transform.Find(name);

        if (parent != null)
          parent.SetAsLastSibling();
      }
    }

    private void SetAtFirstIfExists(string name)
    {
      if (_uiContainer != null)
      {
        var parent = _uiContainer.transform.Find(name);

        if (parent != null)
          parent.SetAsFirstSibling();
      }
    }

    /// <summary>
    /// Resets only the recorded state; no screen or popup objects are deactivated or destroyed.
    /// </summary>
    public void Clear()
    {
      UIData.CurrentScreen = UserInterfaceStateType.None;
      UIData.CurrentPopup = UserInterfaceStateType.None;
      UIData.ActivePopups = new List<UserInterfaceStateType>();
    }
  }
}
