/*
 * Signal carrying the world position where a map touch began.
 */
using jalnemex.strategy.scene.homesite;
using UnityEngine;

namespace jalnemex.strategy.scene.homesite
{
	public class BeginMapEntityTouchSignal : strange.extensions.signal.impl.Signal<Vector3>
	{
	}
}
