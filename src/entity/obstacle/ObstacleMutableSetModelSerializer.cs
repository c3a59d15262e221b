/*
 * Binds the generic set-model serializer to ObstacleMutableModel.
 */
namespace jalnemex.strategy.entity.obstacle
{
    public class ObstacleMutableSetModelSerializer : jalnemex.strategy.serialization.SetModelSerializer<ObstacleMutableModel>
    {
    }
}
