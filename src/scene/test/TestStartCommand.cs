/*
 * A start command that receives the context view GameObject by injection and does nothing when
 * executed.
 */
using jalnemex.strategy.scene.loading;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace jalnemex.strategy.scene.test
{
   public class TestStartCommand : Command
   {
        [Inject(ContextKeys.CONTEXT_VIEW)] public UnityEngine.GameObject _contextView { get; set; }

        public override void Execute()
        {
        }
   }
}
