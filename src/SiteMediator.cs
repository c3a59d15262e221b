/*
 * Connects a site view to the signal system in both directions. Touch events raised by the view
 * are sent on as begin, move, end and pinch signals, and any touch event also dispatches an idle
 * reset. Camera drag, pinch and reposition-end signals are forwarded back to the view as camera
 * moves and resizes. The view's inertia changes are written into the camera model. The touch
 * handlers and the focus hook are virtual so subclasses can change how gestures are routed.
 */
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.loading;
using jalnemex.strategy.scene.site;
using jalnemex.strategy.scene.touch;
using jalnemex.strategy.scene.userInterface;
using strange.extensions.mediation.impl;
using UnityEngine;

public class SiteMediator : Mediator
{
    [Inject]
    public SiteView View { get; set; }
    
    [Inject]
    public CameraModel Model { get; set; }
    
    [Inject]
    public SiteStartedSignal SiteStartedSignal { get; set; }
    
    [Inject]
    public BeginBaseTouchSignal BeginSiteTouchSignal { get; set; }
    
    [Inject]
    public MoveBaseTouchSignal MoveSiteTouchSignal { get; set; }
    
    [Inject]
    public EndBaseTouchSignal EndSiteTouchSignal { get; set; }
    
    [Inject]
    public PinchCameraSignal PinchCameraSignal { get; set; }
    
    [Inject]
    public CameraRepositionedSignal CameraDraggedSignal { get; set; }
    
    [Inject]
    public CameraPinchedSignal SitePinchedSignal { get; set; }
    
    [Inject]
    public ResetIdlingSignal ResetIdlingSignal { get; set; }
    
    [Inject]
    public CameraRepositionEndSignal CameraRepositionEndSignal { get; set; }
    
    [Inject]
    public ExecuteBackButtonSignal ExecuteBackButtonSignal { get; set; }

    /// <summary>
    /// Every listener and event handler attached here has a matching removal in OnRemove, so the
    /// two lists must be edited together or handlers keep firing after the mediator is removed.
    /// </summary>
    public override void OnRegister()
    {
        View.FocusChangedSignal.AddListener(OnFocusChangedSignal);
        CameraDraggedSignal.AddListener(HandleSiteDraggedSignal);
        SitePinchedSignal.AddListener(HandleSitePinchedSignal);
        CameraRepositionEndSignal.AddListener(HandleCameraRepositionEndSignal);

        // TouchEvent only resets idling; the gesture-specific events below carry the camera and
        // touch data.
        View.TouchEvent += OnTouchEvent;
        View.BeganTouch += OnBeganTouch;
        View.EndedTouch += OnEndedTouch;
        View.MovedTouch += OnMovedTouch;

        View.MultiTouch += OnMultiTouch;

        View.UnderInertiaChanged += HandleUnderInertia;
    }

    public override void OnRemove()
    {
        View.FocusChangedSignal.RemoveListener(OnFocusChangedSignal);
        CameraDraggedSignal.RemoveListener(HandleSiteDraggedSignal);
        SitePinchedSignal.RemoveListener(HandleSitePinchedSignal);
        CameraRepositionEndSignal.RemoveListener(HandleCameraRepositionEndSignal);
        
        View.TouchEvent -= OnTouchEvent;
        View.BeganTouch -= OnBeganTouch;
        View.EndedTouch -= OnEndedTouch;
        View.MovedTouch -= OnMovedTouch;

        View.MultiTouch -= OnMultiTouch;

        View.UnderInertiaChanged -= HandleUnderInertia;
    }

    /// <summary>
    /// The argument is the final camera position carried by the reposition-end signal.
    /// </summary>
    private void HandleCameraRepositionEndSignal(Vector3 arg1)
    {
        View.RepositionCameraEnd(arg1);
    }

    private void HandleSiteDraggedSignal(Vector3 newPosition)
    {
        View.RepositionCamera(newPosition);
    }

    private void HandleSitePinchedSignal(float newSize)
    {
        View.ResizeCamera(newSize);
    }

    /// <summary>
    /// Empty hook called for the view's focus-changed signal; subclasses override it to react.
    /// </summary>
    protected virtual void OnFocusChangedSignal()
    {
    }
    
    private void OnTouchEvent()
    {
        ResetIdlingSignal.Dispatch();
    }

    protected virtual void OnMovedTouch(Camera camera, Touch touch)
    {
        MoveSiteTouchSignal.Dispatch(camera, touch);
    }

    protected virtual void OnBeganTouch(Camera camera, Touch touch)
    {
        BeginSiteTouchSignal.Dispatch(camera, touch);
        // Called after the begin signal, so begin-touch listeners run before drag is disabled on
        // the view.
        View.DisableDrag();
    }

    protected virtual void OnEndedTouch(Camera camera, Touch touch, int touchCount)
    {
        EndSiteTouchSignal.Dispatch(camera, touch, touchCount);
    }

    protected virtual void OnMultiTouch(Camera camera, Touch[] touches)
    {
        PinchCameraSignal.Dispatch(camera, touches);
    }

    private void HandleUnderInertia(bool underIneria)
    {
        // The parameter name is spelled underIneria; the flag is copied straight into the shared
        // camera model.
        Model.IsUnderInertia.Value = underIneria;
    }
}
