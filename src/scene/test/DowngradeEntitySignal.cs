/*
 * Carries an entity ID, and TestContext binds it to DowngradeEntityCommand.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.scene.test
{
   public class DowngradeEntitySignal : Signal<int>
   {
   }
}
