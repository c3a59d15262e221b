/*
 * Data pairing a troop sprite with its entity type for one training center upgrade panel.
 */
using jalnemex.strategy.entity;
using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    public class TrainingCenterUpgradePanelData
    {
        public Sprite TroopImage;
        public EntityType EntityType;
    }
}
