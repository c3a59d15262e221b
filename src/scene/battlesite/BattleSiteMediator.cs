/*
 * Turns raw touches on the battle site into camera signals and troop deployment. The base
 * mediator's touch overrides feed a TouchEventAdapter. Its Begin, Move and End events are
 * re-dispatched as site touch signals, while its Press, Click and MultiClick events deploy the
 * selected army unit at the touched map coordinate. Press and multi-touch deployment share one
 * timer, so a held finger deploys at a fixed rate set in config; a pinch goes to the camera
 * instead. The view's per-frame and per-second callbacks become signals, and Escape triggers the
 * back-button signal.
 */
using jalnemex.strategy.army;
using jalnemex.strategy.core;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.config;
using KeyCode = UnityEngine.KeyCode;

namespace jalnemex.strategy.scene.battlesite
{
    public class BattleSiteMediator : SiteMediator
    {
        [Inject] public SecondPassedSignal BattleSiteSecondPassedSignal { get; set; }
        [Inject] public DeploySelectedArmyUnitSignal DeploySelectedArmyUnitSignal { get; set; }
        [Inject] public FramePassedSignal FramePassedSignal { get; set; }
        [Inject] public MapService MapService { get; set; }
        [Inject] public FakeData FakeData { get; set; }
        [Inject] public Config Config { get; set; }

        /// <summary>
        /// Created in OnRegister and set to null in OnRemove; Update checks for null, so it does
        /// nothing outside that window.
        /// </summary>
        protected TouchEventAdapter TouchEventAdapter;
        /// <summary>
        /// Minimum seconds between throttled deployments, taken from TroopDeploySpeed; e.g. 0.25
        /// lets a held press deploy at most four times per second.
        /// </summary>
        public float StateUpdateDeltaTime;
        /// <summary>
        /// Time.time after which the next throttled deployment may happen; the press path and the
        /// multi-touch path share it.
        /// </summary>
        protected float TimeNextUpdate;

        public override void OnRegister()
        {
            base.OnRegister();

            TouchEventAdapter = new TouchEventAdapter(
                Config.General.TroopPressThresholdTime,
                Config.General.PinchThresholdTime,
                Config.General.TroopPressThresholdDistanceMultiplier,
                Config.General.PinchThresholdDistanceMultiplier
            );
            StateUpdateDeltaTime = Config.General.TroopDeploySpeed;

            TouchEventAdapter.Begin += touch => ViewOnBeganTouch(View._camera, touch);
            TouchEventAdapter.Move += touch => ViewOnMovedTouch(View._camera, touch);
            // End always reports a touch count of 1, whatever count the base mediator received.
            TouchEventAdapter.End += touch => ViewOnEndedTouch(View._camera, touch, 1);
            TouchEventAdapter.Press += ViewOnPressTouch;
            TouchEventAdapter.Click += ViewOnClickTouch;
            TouchEventAdapter.MultiClick += ViewOnMultiClickTouch;

            SiteStartedSignal.AddListener(HandleSiteStartedSignal);
            View.SecondPassed += OnSecondPassed;
            View.FramePassed += OnFramePassed;
        }

        protected override void OnMultiTouch(Camera camera, Touch[] touches)
        {
            // The adapter is fed before ViewOnMultiTouch reads its IsPinchActive state.
            TouchEventAdapter.OnMultiTouch(touches, Input.touchCount);
            ViewOnMultiTouch(camera, touches);
        }

        protected override void OnMovedTouch(Camera camera, Touch touch1)
        {
            TouchEventAdapter.OnMove(touch1);
        }

        protected override void OnEndedTouch(Camera camera, Touch touch1, int arg3)
        {
            TouchEventAdapter.OnEnd(touch1);
        }

        protected override void OnBeganTouch(Camera camera, Touch touch1)
        {
            TouchEventAdapter.OnStart(touch1);
            View.DisableDrag();
        }

        private void HandleSiteStartedSignal()
        {
            View.Initialize();
            View.RepositionCamera(Model.CameraPosition);
        }

        public override void OnRemove()
        {
            // Drops the lambdas added in OnRegister, which capture View, before the adapter
            // reference is released.
            TouchEventAdapter.ClearSubscriptions();
            TouchEventAdapter = null;
            SiteStartedSignal.RemoveListener(HandleSiteStartedSignal);
            View.SecondPassed -= OnSecondPassed;
            View.FramePassed -= OnFramePassed;
            base.OnRemove();
        }

        private void Update()
        {
            if (TouchEventAdapter != null) 
                TouchEventAdapter.Update();
        }

        private void ViewOnPressTouch(Touch touch)
        {
            // Throttled: with a 0.25 s interval, a press at Time.time 10.0 deploys, and the next
            // one must wait until after 10.25.
            if (Time.time > TimeNextUpdate)
            {
                TimeNextUpdate = Time.time + StateUpdateDeltaTime;
                DeployArmyTroop(touch);
            }
        }

        private void ViewOnClickTouch(Touch touch)
        {
            // Clicks are not throttled and do not move TimeNextUpdate.
            DeployArmyTroop(touch);
        }

        private void ViewOnMultiClickTouch(Touch[] touches, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Touch touch = touches[i];
                DeployArmyTroop(touch);
            }
        }

        private void OnFramePassed()
        {
            FramePassedSignal.Dispatch();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ExecuteBackButtonSignal.Dispatch();
            }
        }

        private void OnSecondPassed()
        {
            BattleSiteSecondPassedSignal.Dispatch();
        }

        private void ViewOnMovedTouch(Camera camera, Touch touch)
        {
            MoveSiteTouchSignal.Dispatch(camera, touch);
        }

        private void ViewOnBeganTouch(Camera camera, Touch touch)
        {
            BeginSiteTouchSignal.Dispatch(camera, touch);
        }

        private void ViewOnEndedTouch(Camera camera, Touch touch, int touchCount)
        {
            EndSiteTouchSignal.Dispatch(camera, touch, touchCount);
        }

        private void ViewOnMultiTouch(Camera camera, Touch[] touches)
        {
            // While a pinch is active, touches move the camera and deploy nothing.
            if (!TouchEventAdapter.IsPinchActive)
            {
                if (Time.time > TimeNextUpdate)
                {
                    TimeNextUpdate = Time.time + StateUpdateDeltaTime;

                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch touch = touches[i];
                        DeployArmyTroop(touch);
                    }
                }
            }
            else
            {
                PinchCameraSignal.Dispatch(camera, touches);
            }
        }
        
        protected override void OnFocusChangedSignal()
        {
            FakeData.SaveData();
        }

        private void DeployArmyTroop(Touch touch)
        {
            // touch.position is a Vector2, so it is widened with z = 0 before the camera converts
            // it; the world point is then mapped to a tile coordinate.
            Vector3 screenToWorldPoint = View._camera.ScreenToWorldPoint(touch.position);
            Coordinate coordinates = MapService.GetCoordinateFromWorldPosition(screenToWorldPoint);
            DeploySelectedArmyUnitSignal.Dispatch(coordinates);
        }
    }
}
