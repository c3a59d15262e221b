/*
 * Screen view for the resource shop, with all of its behaviour inherited from ShopEntityGroupView.
 */
using UnityEngine;
using jalnemex.strategy.entity;

namespace jalnemex.strategy.scene.userInterface {

	public class ShopResourceView : ShopEntityGroupView {
		
	}

}
