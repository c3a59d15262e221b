/*
 * Screen view for the defence shop, with all of its behaviour inherited from ShopEntityGroupView.
 */
using jalnemex.strategy.entity;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface {

	public class ShopDefenceView : ShopEntityGroupView {

	}
}
