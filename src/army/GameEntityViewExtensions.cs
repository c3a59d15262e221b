/*
 * Ready answers false for a null view, a null Root, or a Root that is not yet ready, so callers
 * can check it before touching view.Root.
 */
using UnityEngine;
using jalnemex.strategy.buildings;
using jalnemex.strategy.entity.wall;

namespace jalnemex.strategy.army
{
    public static class GameEntityViewExtensions
    {
        public static bool Ready(this GameEntityView view)
        {
            if (view == null) return false;
            if (view.Root == null) return false;
            if (!view.Root.Ready) return false;
            
            return true;
        }
    }
}
