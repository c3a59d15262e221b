/*
 * Plain data handed to VipInfoPanel.Initialize: level and points text, two flags, and bonus
 * name-to-amount pairs.
 */
using System.Collections.Generic;

namespace jalnemex.strategy.vip.view
{
    public class VipInfoData
    {
        public string Level;
        public bool Active;
        public bool PointPanelActive;
        public string PointText;
        public Dictionary<string, string> Bonuses;
    }
}
