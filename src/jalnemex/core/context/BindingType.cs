/*
 * Binding side: None, Player or Enemy.
 */
using UnityEngine;

namespace jalnemex.core.context
{
	public enum BindingType
	{ 
		None,
		Player,
		Enemy
	}
}
