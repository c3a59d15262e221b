/*
 * Shows the UI screen named after the injected UserInterfaceStateType. If a child with that name
 * already exists, it is reused; otherwise the prefab with the same name is instantiated from
 * Resources. Afterwards a fixed set of screens is reordered and ScreenLoadedSignal is dispatched.
 * Screens in UnloadScreenCommand.RequiresMainCameraDisabling also switch off the main camera and
 * Home, and both unload commands switch them back on. SceneLoading is placed under the main
 * context's UI object, and its UI camera depth is raised to 4; the unload commands reset it to 0.
 */
namespace jalnemex.strategy.scene.userInterface
{
    using camera;
    using core;
    using jalnemex.core.extensions;
    using jalnemex.core.ui;
    using scene.main;
    using strange.extensions.context.impl;
    using strange.extensions.injector.api;
    using UnityEngine;
    using UnityEngine.UI;

    public class LoadScreenCommand : strange.extensions.command.impl.Command
    {
        /// <summary>
        /// The screen name is appended directly. For example, state ShopMenu loads
        /// prefabs/userInterface/screens/ShopMenu.
        /// </summary>
        private const string SCREEN_PREFAB_PATH = "prefabs/userInterface/screens/";

        [Inject("UI")]
        public GameObject contextView { get; set; }

        [Inject]
        public CameraModel CameraModel { get; set; }

        [Inject]
        public UserInterfaceStateType userInterfaceStateType { get; set; }

        [Inject]
        public ScreenLoadedSignal ScreenLoadedSignal { get; set; }


        [Inject]
        public UnloadScreenSignal UnloadScreenSignal { get; set; }


        public override void Execute()
        {
            string screenName = userInterfaceStateType.ToString();

            // The injected UI root is replaced by its SafeArea descendant. Every later lookup
            // searches that object, including the lookups in the two reordering helpers.
            contextView = contextView.transform.FindInHeirarchy("SafeArea", true).gameObject;

            if (UnloadScreenCommand.RequiresMainCameraDisabling.Contains(screenName))
            {
                CameraModel.Camera.TrySetGameObjectActive(false);

                Transform transform = contextView.transform.FindInHeirarchy("Home", true);

                transform.TrySetGameObjectActive(false);
            }

            GameObject sceneLoadingRootCanvas = null;
            if(screenName == UserInterfaceStateType.SceneLoading.ToString())
            {
                MainContext main = Context.firstContext as MainContext;

                if (main != null)
                {
                    // This local variable shadows the property: it holds the main context's root,
                    // not the SafeArea object.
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
                                // Unity draws cameras with a higher depth later, so this puts the
                                // UI camera above lower-depth cameras while the loading screen is
                                // shown.
                                camera.depth = 4f;
                            }
                        }
                    }
                }
            }

            // This fallback applies when the state is not SceneLoading or when the main context's
            // UI child was not found.
            if (sceneLoadingRootCanvas == null)
            {
                sceneLoadingRootCanvas = contextView;
            }

            Transform screen = sceneLoadingRootCanvas.transform.Find(screenName);
            if (screen != null)
            {
                screen.gameObject.SetActive(true);
                // Moving an existing screen to the last sibling position draws it above its
                // siblings on the canvas.
                screen.SetAsLastSibling();
            }
            else
            {
                GameObject prefab = Resources.Load(SCREEN_PREFAB_PATH + screenName) as GameObject;
                GameObject screenGameObject = GameObject.Instantiate(prefab);
                screenGameObject.name = screenName;
                screenGameObject.transform.SetParent(sceneLoadingRootCanvas.transform);
                // SetParent keeps the world position by default. The prefab's local position,
                // scale, anchored position and size are therefore copied back onto the instance.
                screenGameObject.transform.localPosition = prefab.transform.localPosition;
                screenGameObject.transform.localScale = prefab.transform.localScale;

                screenGameObject.GetComponent<RectTransform>().anchoredPosition = prefab.GetComponent<RectTransform>().anchoredPosition;
                screenGameObject.GetComponent<RectTransform>().sizeDelta = prefab.GetComponent<RectTransform>().sizeDelta;
            }

            
            // Each later call leaves its screen nearer the end of the sibling list, so UpdateGame
            // ends up on top and EntityMenu at the bottom. Only children of SafeArea are moved, so
            // a SceneLoading screen placed under the main context's UI is not affected.
            SetAtFirstIfExists("EntityMenu");
            SetAtLastIfExists("CharacterDialog");
            SetAtLastIfExists("EnemyRaid");
            SetAtLastIfExists("VipLevelUp");
            SetAtLastIfExists("RestoreSave");
            SetAtLastIfExists("SpecialOffers");
            SetAtLastIfExists("SimpleLoading");
            SetAtLastIfExists("SceneLoading");
            SetAtLastIfExists("Alerts");
            SetAtLastIfExists("Privacy");
            SetAtLastIfExists("ConfirmExit");
            SetAtLastIfExists("Disconnect");
            SetAtLastIfExists("ConnectionLost");
            SetAtLastIfExists("Reload");
            SetAtLastIfExists("UpdateGame");
            


            ScreenLoadedSignal.Dispatch(userInterfaceStateType);
        }

        private void SetAtLastIfExists(string name)
        {
            var screen = contextView.transform.Find(name);

            if(screen != null)
            {
                screen.SetAsLastSibling();
            }
        }

        private void SetAtFirstIfExists(string name)
        {
            var screen = contextView.transform.Find(name);

            if (screen != null)
            {
                screen.SetAsFirstSibling();
            }
        }
    }
}
