/*
 * After injection, takes EntitySetModel from the player context and selects the home-base zoom
 * offset for CameraController.
 */
using jalnemex.core.context;
using jalnemex.strategy.entity;
using jalnemex.strategy.scene.map;

public class HomeCameraController : CameraController
{
    #region Injections
    [Inject(BindingType.Player)]
    public JalnemexContext PlayerContext { get; set; }
    #endregion

    [PostConstruct]
    private void PostConstruct()
    {
        entitySetModel = PlayerContext.Get<EntitySetModel>();
        IsHomeBase = true;
    }
}
