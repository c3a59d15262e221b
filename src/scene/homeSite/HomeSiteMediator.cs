/*
 * Runs the home site's per-frame and per-second hooks on top of the shared site mediator. Each
 * frame, unless a reset is loading, it dispatches a frame signal and maps the Escape key to the
 * back action. Each second, it dispatches a tick and saves FakeData. On site start it initializes
 * the view, restores the saved camera position and zooms in. A focus change triggers a camera
 * save.
 */
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.services;
using UnityEngine;
using jalnemex.core.repositories;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.obstacle;
using jalnemex.strategy.scene.loading;

namespace jalnemex.strategy.scene.homesite
{
    public class HomeSiteMediator : SiteMediator
    {
        
        [Inject]
        public SecondPassedSignal HomeSiteSecondPassedSignal { get; set; }

        [Inject]
        public SaveCameraModelSignal SaveCameraModelSignal { get; set; }

        [Inject]
        public FramePassedSignal FramePassedSignal { get; set; }

        [Inject]
        public FakeData FakeData { get; set; }

        [Inject]
        public LoadingModel LoadingModel { get; set; }

        [Inject]
        public HomeCameraController HomeCameraController { get; set; }
        
        public override void OnRegister()
        {
            // The base registers first, so the base's signals are hooked before these handlers.
            base.OnRegister();
            View.SecondPassed += OnSecondPassed;
            View.FramePassed += ViewOnFramePassed;
            SiteStartedSignal.AddListener(HandleSiteStartedSignal);
        }

        private void ViewOnFramePassed()
        {
            // While a reset is loading, no frame signal is sent and Escape is ignored.
            if (LoadingModel.Reseting)
                return;
            FramePassedSignal.Dispatch();
            if (Input.GetKeyDown(KeyCode.Escape))
                ExecuteBackButtonSignal.Dispatch();
        }
        
        public override void OnRemove()
        {
            View.SecondPassed -= OnSecondPassed;
            View.FramePassed -= ViewOnFramePassed;
            SiteStartedSignal.RemoveListener(HandleSiteStartedSignal);
            // The base is removed last, in reverse order of OnRegister.
            base.OnRemove();
        }

        private void HandleSiteStartedSignal()
        {
            View.Initialize();
            // Initialize runs before the camera is placed at the position stored in the model.
            View.RepositionCamera(Model.CameraPosition);
            HomeCameraController.ZoomInBase();
        }

        protected override void OnFocusChangedSignal()
        {
            // Overrides the base handler, so focus changes only save the camera model here.
            SaveCameraModelSignal.Dispatch();
        }

        
        private void OnSecondPassed()
        {
            HomeSiteSecondPassedSignal.Dispatch();
            FakeData.SaveData();
        }
    }
}
