/*
 * Adds nothing to ShopEntityGroupView; ShopArmyMediator injects it as its View.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using jalnemex.strategy.entity;
using jalnemex.strategy.sound;

namespace jalnemex.strategy.scene.userInterface
{
    public class ShopArmyView : ShopEntityGroupView
    {

    }
}
