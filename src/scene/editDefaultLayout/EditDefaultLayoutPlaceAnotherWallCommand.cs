/*
 * Default-layout variant: its AddWall override dispatches AddEntitySignal with EntityType.Wall and
 * does not call the base version.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.defence;

namespace jalnemex.strategy.scene.editDefaultLayout
{
    public class EditDefaultLayoutPlaceAnotherWallCommand : PlaceAnotherWallCommand
    {
        [Inject]
        public AddEntitySignal AddEntitySignal { get; set; }

        public override void AddWall()
        {
            AddEntitySignal.Dispatch(EntityType.Wall);
        }
    }
}
