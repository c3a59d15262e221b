/*
 * Points the camera controller at the entity set from the injected enemy context, and marks it as
 * not the home base.
 */
using jalnemex.core.context;
using jalnemex.strategy.entity;

public class BattleCameraController : CameraController
{
    [Inject(BindingType.Enemy)]
    public JalnemexContext EnemyContext { get; set; }

    [PostConstruct]
    private void PostConstruct()
    {
        entitySetModel = EnemyContext.Get<EntitySetModel>(null);
        IsHomeBase = false;
    }
}
