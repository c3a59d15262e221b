using UnityEngine;

namespace jalnemex.strategy.scene.userInterface
{
    /// <summary>
    /// A troop type spent in a battle: its icon, how many were sent and the level shown.
    /// </summary>
    public class ExpendedUnitViewData
    {
        public Sprite TroopIcon;
        public int Count;
        public int Level;
    }
}
