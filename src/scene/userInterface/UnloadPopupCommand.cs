/*
 * Hides or destroys the popup named after the injected UserInterfaceStateType, undoing what
 * LoadScreenCommand did. It turns the main camera and Home back on for screens in
 * RequiresMainCameraDisabling, and resets the UI camera depth to 0 for SceneLoading. Unlike
 * UnloadScreenCommand, it keeps itself alive with Retain, so removal can wait for a close
 * animation or, for EntityMenu, a 0.3 second delay. DestroyObject performs the removal and calls
 * Release to end the command.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using camera;
    using jalnemex.core.extensions;
    using jalnemex.core.ui;
    using jalnemex.strategy.uisound;
    using UnityEngine;
    using UnityEngine.UI;
    using scene.main;
    using strange.extensions.context.impl;

    public class UnloadPopupCommand : strange.extensions.command.impl.Command
    {
        /// <summary>
        /// Screens named here are removed with DestroyImmediate, so they leave the hierarchy at
        /// once instead of at the end of the frame. A screen with the same name loaded right after
        /// will not find the old object.
        /// </summary>
        public static readonly HashSet<string> DestroyImmediateBuffer = new HashSet<string> {
            UserInterfaceStateType.CharacterDialog.ToString()
        };

        [Inject("UI")]
        public GameObject contextView { get; set; }

        [Inject]
        public UserInterfaceStateType userInterfaceStateType { get; set; }

        [Inject]
        public ICoroutineRunner CoroutineRunner { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public LoadScreenSignal LoadScreenSignal { get; set; }

        /// <summary>
        /// Holds the screen being removed, because the animation callback and the coroutine run
        /// after Execute returns.
        /// </summary>
        private GameObject _screen;

        private string screenName;

        public override void Execute()
        {
            screenName = userInterfaceStateType.ToString();
            
            // Replaces the injected root with its SafeArea descendant, matching where
            // LoadScreenCommand placed the screen.
            contextView = contextView.transform.FindInHeirarchy("SafeArea", true).gameObject;

            if (UnloadScreenCommand.RequiresMainCameraDisabling.Contains(screenName))
            {
                CameraModel.Camera.TrySetGameObjectActive(true);

                Transform transform = contextView.transform.FindInHeirarchy("Home", true);

                transform.TrySetGameObjectActive(true);
            }

            GameObject sceneLoadingRootCanvas = null;
            if (screenName == UserInterfaceStateType.SceneLoading.ToString())
            {
                MainContext main = Context.firstContext as MainContext;

                if (main != null)
                {
                    var contextView = main.contextView as GameObject;

                    Transform transform;
                    if (contextView != null)
                    {
                        transform = contextView.transform.Find("UI");
                        if (transform != null)
                        {
                            sceneLoadingRootCanvas = transform.gameObject;
                        }

                        transform = contextView.transform.Find("UserInterfaceCamera");
                        if (transform != null)
                        {
                            Camera camera = transform.GetComponent<Camera>();
                            if (camera != null)
                            {
                                camera.depth = 0f;
                            }
                        }
                    }
                }
            }

            if (sceneLoadingRootCanvas == null)
            {
                sceneLoadingRootCanvas = contextView;
            }

            Transform screen = sceneLoadingRootCanvas.transform.Find(screenName);

            // There is nothing to unload. Returning before Retain lets the command finish
            // immediately.
            if (screen == null)
            {
                return;
            }

            _screen = screen.gameObject;

            // Keeps the command from being released when Execute returns; DestroyObject releases
            // it once removal is done.
            Retain();

            UIOutAndInAnimation outAndInAnimation = _screen.GetComponent<UIOutAndInAnimation>();

            // A close animation takes priority, even for EntityMenu. The timed delay applies only
            // to EntityMenu without one, and every other screen is removed at once.
            if (outAndInAnimation != null && outAndInAnimation.CloseAnimation)
            {
                outAndInAnimation.ClosePopup(AnimationCallback);
            }
            else if (userInterfaceStateType == UserInterfaceStateType.EntityMenu)
            {
                CoroutineRunner.StartCoroutine(UnloadScreen(_screen));
            }
            else
            {
                DestroyObject();
            }
        }

        private IEnumerator UnloadScreen(GameObject screen)
        {
            yield return new WaitForSeconds(0.3f); //wait for pop effects

            CoroutineRunner.StopCoroutine(UnloadScreen(_screen));

            DestroyObject();
        }

        private void AnimationCallback()
        {
            DestroyObject();

            Release();
        }

        private void DestroyObject()
        {
            if (_screen != null)
            {
                // EntityMenu is in NonDestroyable, so after its delay it is only deactivated.
                // Hints are removed only from screens that are destroyed.
                if (!UnloadScreenCommand.NonDestroyable.Contains(screenName))
                {
                    UIMediator uiMediator = _screen.GetComponent<UIMediator>();
                    if (uiMediator != null)
                    {
                        uiMediator.RemoveHints();
                    }

                    if (DestroyImmediateBuffer.Contains(screenName))
                        GameObject.DestroyImmediate(_screen);
                    else
                        GameObject.Destroy(_screen);
                }
                else
                {
                    _screen.SetActive(false);
                }
            }

            Release();
        }
    }
}
