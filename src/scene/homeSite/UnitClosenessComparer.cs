/*
 * Scores a unit view by its straight-line distance to WorldPosition, through one shared lazily
 * created Default instance. Callers set WorldPosition before ranking units, since every GetValue
 * call reads it.
 */
using jalnemex.strategy.army;
using UnityEngine;
using jalnemex.core.collections;
using jalnemex.core.pools;

namespace jalnemex.strategy.scene.homesite
{
    // YOU DONT WANNA CONVERT TO A REGULAR FUNC LAMBDA!!!!!!!!!
    public class UnitClosenessComparer : IComparableValue<UnitInstanceView>{
        private static UnitClosenessComparer _default; 
        
        public static UnitClosenessComparer Default
        {
            get { return  _default ?? (_default = new UnitClosenessComparer());}
        }

        public float GetValue(UnitInstanceView instanceView) 
        {
            return (instanceView.PooledUnityObject.AsTransform().position - WorldPosition).magnitude;
        }

        /// <summary>
        /// Shared by all users of Default, so setting it changes the result for each of them.
        /// </summary>
        public Vector3 WorldPosition; 
    }
}
