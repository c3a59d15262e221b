using jalnemex.strategy.core;
using UnityEngine;

namespace jalnemex.strategy.scene.site
{
    /// <summary>
    /// Plain data bag describing one health dialog; it holds no logic and checks nothing.
    /// </summary>
    public class HealthDialogViewData
    {
        public string PrefabPath;
        public GameEntity Entity;
        public int Size;
        public Vector2 Position;
        public float Hitpoints;
        public float MaxHitpoints;
    }
}
