/*
 * Zooms the camera out to its maximum size, or in to frame the buildings whose types are in
 * CameraFocusBuildings. ZoomInBase first snaps to maximum size, measures the screen-space box of
 * the matching entities in entitySetModel, fits a camera size to that box, animates down to it and
 * dispatches a new camera centre. The target size is written to CameraModel at once, and the
 * shared _sequence tween only streams in-between values through CameraPinchedSignal.
 * entitySetModel and IsHomeBase are not injected, so a subclass such as HomeCameraController must
 * set them before ZoomInBase runs.
 */
using System.Collections.Generic;
using DG.Tweening;
using jalnemex.strategy.config;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.battlesite;
using jalnemex.strategy.scene.camera;
using jalnemex.strategy.scene.map;
using strange.extensions.mediation.impl;
using UnityEngine;

public class CameraController
{
    #region Injections
    [Inject]
    public CameraModel CameraModel { get; set; }

    [Inject]
    public CameraPinchedSignal CameraPinchedSignal { get; set; }

    [Inject]
    public ZoomOutCameraSignal ZoomOutCameraSignal { get; set; }

    [Inject]
    public MapService MapService { get; set; }

    [Inject]
    public Config Config { get; set; }

    [Inject]
    public EntityService EntityService { get; set; }

    [Inject]
    public RepositionCameraSignal RepositionCameraSignal { get; set; }

    [Inject]
    public BattleLoadedSignal BattleLoadedSignal { get; set; }

    /// <summary>
    /// Not injected; ZoomInBase iterates it with no null check, so it must be assigned first, as
    /// HomeCameraController does in PostConstruct.
    /// </summary>
    public EntitySetModel entitySetModel;
    #endregion

    #region CameraFocusBuildings

    /// <summary>
    /// Only entities of these types are framed by ZoomInBase, so types such as Wall are skipped;
    /// membership uses EntityTypeEqualityComparer.Default.
    /// </summary>
    public HashSet<EntityType> CameraFocusBuildings = new HashSet<EntityType>(EntityTypeEqualityComparer.Default)
    {
        EntityType.Headquarters,
        EntityType.BuildersDock,
        EntityType.WaterPump,
        EntityType.WaterStorage,
        EntityType.GoldMine,
        EntityType.GoldStorage,
        EntityType.AllianceHome,
        EntityType.ArmyCamp,
        EntityType.TrainingCenter,
        EntityType.ArmyLaboratory,
        EntityType.Turret,
        EntityType.SniperTower,
        EntityType.MineLauncher,
        EntityType.AirDefence,
        EntityType.FlameThrower,
        EntityType.TeslaTower,
        EntityType.RocketLauncher
    };

    #endregion

    #region Tweeners

    /// <summary>
    /// The one running size tween; each zoom kills it first so two tweens never push competing
    /// sizes through CameraPinchedSignal.
    /// </summary>
    Sequence _sequence;

    #endregion

    #region Misc

    private Vector2 pUp;
    private Vector2 pLeft;
    private Vector2 pRight;
    private Vector2 pDown;
    private Vector3 topRight;
    private Vector3 bottomLeft;
    private int topMarginSize = 5;
    public float zoomOffset;
    public bool IsHomeBase;

    #endregion

    #region Public API
    public void ZoomOutBase()
    {
        if (_sequence != null)
        {
            _sequence.Kill();
        }

        float fromSize = CameraModel.CameraSize;

        // The model jumps to the target at once and only the visible size is animated; normalized
        // becomes 1, e.g. min 5, max 15 gives (15-5)/(15-5).
        CameraModel.CameraSize = CameraModel.CameraSizeMax;

        CameraModel.CameraSizeNormalized = (CameraModel.CameraSize - CameraModel.CameraSizeMin) / (CameraModel.CameraSizeMax - CameraModel.CameraSizeMin);

        _sequence = DOTween.Sequence();
        _sequence.Append(DOVirtual.Float(fromSize, CameraModel.CameraSize, Config.General.BaseZoomOutSpeed,
            DoCameraUpdate));
    }

    /// <summary>
    /// Performs a zoom in to the base so all the buildigns are on screen
    /// </summary>
    public void ZoomInBase()
    {
        // Offset applied for the zoom out,
        // almost all the buildings can be seen but the position wont be aligned because the zoom
        // but if we make the bounds ignore the top margin, the build center will offset down and the sizes will be centerd
        zoomOffset = IsHomeBase ? Config.General.HomeBaseZoomOffset : Config.General.BattleBaseZoomOffset;
        // Measuring at maximum size makes GetCameraSize scale from CameraSizeMax, the same value
        // the zoom-in animation starts from.
        ResetCameraToMaxSize();

        Vector2 topMostPoint; //We need to avoid going "outside" the bounds but also stay aligned to the top of bounds
        Vector2 viewCoordinates;
        Vector2 viewCenterCoordinates;
        int viewSize;
        Bounds bounds;
        Bounds newBounds = new Bounds();
        // Find out the top most point to avoid going top bounds to the cam
        topMostPoint = Vector2.one * float.MaxValue;
        foreach (KeyValuePair<int, EntityMutableModel> entityInstance in entitySetModel.EntityInstances)
        {
            if (!CameraFocusBuildings.Contains(entityInstance.Value.Type))
            {
                continue;
            }

            viewCoordinates = EntityService.GetViewCoordinates(entityInstance.Key);
            viewCenterCoordinates = EntityService.GetViewCenterCoordinates(entityInstance.Key);
            viewSize = EntityService.GetViewSize(entityInstance.Key);

            // Replaced only when smaller or equal on both axes: from (10,10), (8,9) is taken but
            // (8,12) is not, so the result can depend on iteration order.
            if (topMostPoint.x >= viewCoordinates.x && topMostPoint.y >= viewCoordinates.y)
            {
                topMostPoint = viewCoordinates;
            }

            // Calculate bounds from view center coordinates
            bounds = GetBounds(viewCoordinates, viewCenterCoordinates, viewSize);

            //The build center should be the hq position and in the center of the screen
            if (entityInstance.Value.Type == EntityType.Headquarters)
            {
                // Setting center moves the box built so far onto the headquarters centre and keeps
                // its extents; before that the box grows from the zero-size default at the origin.
                newBounds.center = bounds.center;
            }

            newBounds.Encapsulate(bounds);
        }

        // Any top most point
        if (topMostPoint != Vector2.one * float.MaxValue)
        {
            // A square of topMarginSize tiles set back 5 on both axes: for (20,30) the corner is
            // (15,25) and the centre (17.5,27.5).
            var playFieldBounds = GetBounds(topMostPoint - Vector2.one * topMarginSize, topMostPoint - Vector2.one * topMarginSize * 0.5f, topMarginSize);
            newBounds.Encapsulate(playFieldBounds);
        }

        // With no focus buildings newBounds stays zero-size at the origin; sRatio is then NaN, the
        // y branch is chosen and GetCameraSize yields only zoomOffset, which the floor below
        // raises to at least CameraSizeDefault.
        cameraBounds = GetCameraBounds(newBounds.center);
        CameraModel.CameraSize = GetCameraSize(newBounds, cameraBounds, CameraModel.CameraSize);
        // The floor keeps a small base from zooming in past the default; the clamp then keeps the
        // result within [min, max].
        CameraModel.CameraSize = CameraModel.CameraSize < CameraModel.CameraSizeDefault
            ? CameraModel.CameraSizeDefault
            : CameraModel.CameraSize;
        CameraModel.CameraSize =
            Mathf.Clamp(CameraModel.CameraSize, CameraModel.CameraSizeMin, CameraModel.CameraSizeMax);
        CameraModel.CameraSizeNormalized =
            (CameraModel.CameraSize - CameraModel.CameraSizeMin) / (CameraModel.CameraSizeMax - CameraModel.CameraSizeMin);

        if (_sequence != null)
        {
            _sequence.Kill();
        }

        _sequence = DOTween.Sequence();
        _sequence.Append(DOVirtual.Float(CameraModel.CameraSizeMax, CameraModel.CameraSize, Config.General.BaseZoomInSpeed, DoCameraUpdate));
        Vector3 centerZViewAligned = newBounds.center;
        // Shifted one world unit down and given the camera's current z, so only x and y change.
        centerZViewAligned.y--;
        centerZViewAligned.z = CameraModel.CameraPosition.z;
        RepositionCameraSignal.Dispatch(centerZViewAligned);
    }

    #endregion

    #region Private Tweeners

    private void DoCameraUpdate(float value)
    {
        CameraPinchedSignal.Dispatch(value);
    }

    #endregion

    #region Camera Controller Calculations

    private void ResetCameraToMaxSize()
    {
        CameraModel.CameraSize = CameraModel.CameraSizeMax;
        CameraModel.CameraSizeNormalized =
            (CameraModel.CameraSize - CameraModel.CameraSizeMin) / (CameraModel.CameraSizeMax - CameraModel.CameraSizeMin);
        CameraPinchedSignal.Dispatch(CameraModel.CameraSize);
    }


    /// <summary>
    /// Fits targetBounds by the tighter axis: with a 16x9 view and a 20x8 target, 16/9 &lt; 20/8,
    /// so width decides and 20/16 * 10 = 12.5, plus zoomOffset.
    /// </summary>
    float GetCameraSize(Bounds targetBounds, Bounds cameraBounds, float cameraSize)
    {
        float cRatio = cameraBounds.size.x / cameraBounds.size.y;
        float sRatio = targetBounds.size.x / targetBounds.size.y;
        return (cRatio < sRatio
                   ? targetBounds.size.x / cameraBounds.size.x
                   : targetBounds.size.y / cameraBounds.size.y) * cameraSize + zoomOffset;
    }

    Bounds GetCameraBounds(Vector3 center)
    {
        Vector3 rightTop = CameraModel.Camera.ViewportToWorldPoint(
            new Vector3(1f, 1f, CameraModel.Camera.nearClipPlane));
        Vector3 leftBottom = CameraModel.Camera.ViewportToWorldPoint(
            new Vector3(0f, 0f, CameraModel.Camera.nearClipPlane));
        return new Bounds(center,
            new Vector3(Mathf.Abs(rightTop.x - leftBottom.x), Mathf.Abs(rightTop.y - leftBottom.y), 0.0f));
    }

    /// <summary>
    /// Maps the four corners of a size-by-size tile square through MapService; width spans the
    /// right and left corners' x, height the up and down corners' y, centre from centerCoordinates.
    /// </summary>
    Bounds GetBounds(Vector2 coordinates, Vector2 centerCoordinates, int size)
    {
        pUp = (Vector2) MapService.GetPosition(coordinates);
        pLeft = (Vector2) MapService.GetPosition(coordinates + Vector2.up * size);
        pRight = (Vector2) MapService.GetPosition(coordinates + Vector2.right * size);
        pDown = (Vector2) MapService.GetPosition(coordinates + Vector2.up * size + Vector2.right * size);

        return new Bounds(MapService.GetPosition(centerCoordinates),
            new Vector3(Mathf.Abs(pRight.x - pLeft.x), Mathf.Abs(pUp.y - pDown.y), 0.0f));
    }

    #endregion

    private Bounds cameraBounds;
}
