/*
 * Removes the screen named after the injected UserInterfaceStateType immediately, with no
 * animation or delay. It owns two name sets that the other commands also read. NonDestroyable
 * screens are only deactivated, so LoadScreenCommand can reactivate them by name.
 * RequiresMainCameraDisabling screens switch the main camera and Home off when loaded and back on
 * here. For SceneLoading it resets the UI camera depth to 0 and looks for the screen under the
 * main context's UI object.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using System.Collections.Generic;
    using camera;
    using jalnemex.core.extensions;
    using jalnemex.core.ui;
    using scene.main;
    using strange.extensions.context.impl;
    using UnityEngine;

    public class UnloadScreenCommand : strange.extensions.command.impl.Command
    {
        /// <summary>
        /// Names are stored as enum name strings because screens are looked up by GameObject name.
        /// For example, SpecialOffers is kept and reused rather than instantiated again.
        /// </summary>
        public static readonly HashSet<string> NonDestroyable = new HashSet<string>
        {
            UserInterfaceStateType.EntityInfo.ToString(),
            UserInterfaceStateType.EntityUpgrade.ToString(),
            UserInterfaceStateType.EntityMenu.ToString(),
            UserInterfaceStateType.SceneLoading.ToString(),
            UserInterfaceStateType.SpeedUpTokenInventory.ToString(),
            UserInterfaceStateType.SpecialOffers.ToString()
        };

        /// <summary>
        /// SpecialOffers is in both sets, so unloading it turns the camera back on but keeps the
        /// screen object.
        /// </summary>
        public static readonly HashSet<string> RequiresMainCameraDisabling = new HashSet<string>
        {
            UserInterfaceStateType.ShopMenu.ToString(),
            UserInterfaceStateType.SpecialOffers.ToString(),
            UserInterfaceStateType.BattleSelection.ToString()
        };

        [Inject("UI")]
        public GameObject contextView { get; set; }

        [Inject]
        public UserInterfaceStateType userInterfaceStateType { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public LoadScreenSignal LoadScreenSignal { get; set; }

        public static object DestroyImmediate { get; internal set; }

        public override void Execute()
        {
            string screenName = userInterfaceStateType.ToString();

            contextView = contextView.transform.FindInHeirarchy("SafeArea", true).gameObject;

            if (RequiresMainCameraDisabling.Contains(screenName))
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
                    // This shadows the property: it holds the main context's root, which is
                    // searched for the UI child and for UserInterfaceCamera.
                    GameObject contextView = main.contextView as GameObject;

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
                                // Restores the depth that LoadScreenCommand raised to 4 for the
                                // loading screen.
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
            // A missing screen is ignored, but the camera and Home have already been switched back
            // on above.
            if (screen == null)
            {
                return;
            }

            // A NonDestroyable screen is kept and only deactivated, so that it can be reused.
            if (!NonDestroyable.Contains(screenName))
            {
                // Hints are removed before Destroy, which in Unity takes effect at the end of the
                // frame.
                GameObject obj = screen.gameObject;

                UIMediator uiMediator = obj.GetComponent<UIMediator>();
                if (uiMediator != null)
                {
                    uiMediator.RemoveHints();
                }

                GameObject.Destroy(obj);
            }
            else
            {
                screen.gameObject.SetActive(false);
            }
        }
    }
}
