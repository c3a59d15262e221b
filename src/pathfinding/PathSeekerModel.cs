/*
 * Holds shared pathfinding state: the grid size, an entity mask, the node grid indexed as [column,
 * row], and, for each entity type, a flat array over its square footprint where a value of 1 marks
 * a cell units may walk through.
 */
using System.Collections.Generic;
using jalnemex.strategy.core;
using jalnemex.strategy.entity;
using jalnemex.strategy.entity.health;
using jalnemex.strategy.scene.map;
using jalnemex.strategy.serialization;

namespace jalnemex.strategy.pathfinding
{
    using System;
    using UnityEngine;
    
    
    public class PathSeekerModel
    {
        public int RowCount;
        public int ColumnCount;
        public int[] EntityMask;

        public Node[,] NodeSearchFieldMap;

        public Dictionary<EntityType, Int32[]> EntityWalkableNodeMap;

        public PathSeekerModel()
        {

        }
    }
}
