/*
 * Connects the site view's touch, focus and timer events to scene-wide signals, and feeds camera
 * signals back into the view. Begin, move, end and multi-touch input is forwarded unchanged as
 * site touch and pinch signals. Drag and pinch results come back as a new camera position or size,
 * which the view applies. When the site starts, the view is initialized and the camera is set from
 * the model's stored size and position. Every handler added in OnRegister is removed in OnRemove,
 * so view events stop reaching this mediator once it is removed.
 */
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using jalnemex.strategy.services;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.camera;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class EditDefaultLayoutMediator : SiteMediator
    {
        #region dependencies

        [Inject]
        public SaveCameraModelSignal SaveCameraModelSignal { get; set; }
        [Inject]
        public FakeData FakeData { get; set; }

        #endregion

        #region methods

        //1. Register signals! fixed concept
        public override void OnRegister()
        {
            //1. Register signals: model updated signal (so we can find all the dependencies)
            //Change focus
            View.FocusChangedSignal.AddListener(OnFocusChangedSignal);

            //Home site start
            SiteStartedSignal.AddListener(HandleHomeSiteStartedSignal);

            //Touch
            View.BeganTouch += OnBeganTouch;
            View.EndedTouch += OnEndedTouch;
            View.MovedTouch += OnMovedTouch;
            View.MultiTouch += OnMultiTouch;

            // Each SecondPassed event from the view saves the FakeData, so saving follows the
            // view's timer rather than individual edits.
            View.SecondPassed += OnSecondPassed;

            //3. Listen for other models updates (model updated signal from other models)
            CameraDraggedSignal.AddListener(HandleHomeSiteDraggedSignal);
            SitePinchedSignal.AddListener(HandleHomeSitePinchedSignal);
        }

        //9. fixed concept
        public override void OnRemove()
        {
            //9. Remove signals.
            View.FocusChangedSignal.RemoveListener(OnFocusChangedSignal);
            SiteStartedSignal.RemoveListener(HandleHomeSiteStartedSignal);

            View.BeganTouch -= OnBeganTouch;
            View.EndedTouch -= OnEndedTouch;
            View.MovedTouch -= OnMovedTouch;
            View.MultiTouch -= OnMultiTouch;

            View.SecondPassed -= OnSecondPassed;

            //Listen for other models updates
            CameraDraggedSignal.RemoveListener(HandleHomeSiteDraggedSignal);
            SitePinchedSignal.RemoveListener(HandleHomeSitePinchedSignal);
        }


        #region focus handling

        void OnFocusChangedSignal()
        {
            // Any focus change, in either direction, dispatches the camera save; the handler gets
            // no argument telling which way focus went.
            SaveCameraModelSignal.Dispatch();
        }
        #endregion

        void OnSecondPassed()
        {
            FakeData.SaveData();
        }

        private void OnMovedTouch(Camera camera, Touch touch)
        {
            MoveSiteTouchSignal.Dispatch(camera,touch);
        }

        private void OnBeganTouch(Camera camera, Touch touch)
        {
            BeginSiteTouchSignal.Dispatch(camera, touch);
            // Drag is disabled right after the begin signal is dispatched, so the begin listeners
            // see the touch before drag is turned off.
            View.DisableDrag();
        }

        private void OnEndedTouch(Camera camera, Touch touch, int touchCount)
        {
            EndSiteTouchSignal.Dispatch(camera, touch, touchCount);
        }

        private void OnMultiTouch(Camera camera, Touch[] touches)
        {
            PinchCameraSignal.Dispatch(camera, touches);
        }

        #region signal handlers

        #region super

        void HandleHomeSiteStartedSignal()
        {
            // Initialize runs before the camera is touched, and size is applied before position;
            // both values come from the model.
            View.Initialize();
            View.ResizeCamera(Model.CameraSize);
            View.RepositionCamera(Model.CameraPosition);
        }

        void HandleHomeSiteDraggedSignal(Vector3 newPosition)
        {
            View.RepositionCamera(newPosition);
        }

        void HandleHomeSitePinchedSignal(float newSize)
        {
            View.ResizeCamera(newSize);
        }



        #endregion

        #endregion

        #endregion
    }
}
