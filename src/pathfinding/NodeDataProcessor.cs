/*
 * Helper routines for grid pathfinding on the injected PathSeekerModel grid. They convert a node
 * path to world-space points through the MapModel matrix, give step distances and straight-line
 * heuristics between nodes, and list a node's in-bounds neighbours. The class keeps no state of
 * its own and reads the node grid and the map tile sizes at call time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace jalnemex.strategy.pathfinding
{
    public class NodeDataProcessor
    {
        #region Injections

        [Inject]
        public PathSeekerModel PathSeekerModel { get; set; }

        [Inject]
        public jalnemex.strategy.scene.map.MapModel MapModel { get; set; }
        #endregion
        /// <summary>
        /// Each node whose grid entry is not null becomes the world point of its tile's top-right
        /// corner. Columns grow along +x and rows along -y before MapModel.Matrix transforms the
        /// point, so node (2,3) with tiles 1 wide and 0.5 high gives (3, -2) before the matrix. The
        /// Vector3 becomes a Vector2 when stored, and a repeated corner is skipped, so the result
        /// can be shorter than nodeList.
        /// </summary>
        public List<Vector2> NodePathToVectorPath(List<Node> nodeList)
        {
            List<Vector2> path = new List<Vector2>();

            foreach (Node node in nodeList)
            {
                if (PathSeekerModel.NodeSearchFieldMap[node.X, node.Y] != null)
                {
                    Vector3 topRightPosition = Vector3.zero;
                    topRightPosition.x = (node.X + 1) * MapModel.TileWidthWorld;
                    topRightPosition.y = (-(node.Y) - 1) * MapModel.TileHeightWorld;
                    topRightPosition = MapModel.Matrix.MultiplyPoint(topRightPosition);

                    Vector3 position = Vector3.zero;
                    position.x = (node.X) * MapModel.TileWidthWorld + MapModel.TileWidthWorld / 2f;
                    position.y = (-(node.Y)) * MapModel.TileHeightWorld - MapModel.TileHeightWorld / 2f;
                    position = MapModel.Matrix.MultiplyPoint(position);

                    if (!path.Contains(topRightPosition))
                    {
                        path.Add(topRightPosition);
                    }
                }
            }

            return path;
        }

        /// <summary>
        /// Uses the Manhattan sum dx + dy: 1 for an orthogonal neighbour, 2 for a diagonal one
        /// giving √2, and 0 for the same tile. Any other sum logs an error and returns the initial
        /// -1.
        /// </summary>
        public double NeighborDistance(Node nodeStart, Node nodeEnd)
        {
            double retValue = -1.0;
            int dx = Math.Abs(nodeStart.X - nodeEnd.X);
            int dy = Math.Abs(nodeStart.Y - nodeEnd.Y);
            switch (dx + dy)
            {
                case 1:
                    retValue = 1.0;
                    break;
                case 2:
                    retValue = Math.Sqrt(2.0);
                    break;
                case 0:
                    retValue = 0.0;
                    break;
                default:
                    Debug.LogError("NeighborDistance :: Value not correct.");
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Plain Euclidean distance between grid coordinates; from (0,0) to (3,4) it returns 5.
        /// </summary>
        public double CalculateHeuristic(Node startNode, Node endNode)
        {
            float deltaX = endNode.X - startNode.X;
            float deltaY = endNode.Y - startNode.Y;
            float powX = Mathf.Pow(deltaX, 2);
            float powY = Mathf.Pow(deltaY, 2);
            float ceva = powX + powY;
            return Math.Sqrt(ceva);
        }

        /// <summary>
        /// Up to eight neighbours in the order marked 1 to 8; tiles on the map edge get fewer. X is
        /// bounded by ColumnCount and Y by RowCount.
        /// </summary>
        public List<Node> GetNeighborNodes(Node node)
        {
            // A corner node such as (0,0) passes only checks 5, 7 and 8 and gets three neighbours;
            // an inner node gets all eight.
            List<Node> retValue = new List<Node>();
            int x = node.X;
            int y = node.Y;
            if (x > 0 && y > 0) //1
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x - 1, y - 1]);
            }
            if (y > 0) //2
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x, y - 1]);
            }
            if (x < PathSeekerModel.ColumnCount - 1 && y > 0) //3
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x + 1, y - 1]);
            }
            if (x > 0) //4
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x - 1, y]);
            }
            if (x < PathSeekerModel.ColumnCount - 1) //5
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x + 1, y]);
            }
            if (x > 0 && y < PathSeekerModel.RowCount - 1) //6
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x - 1, y + 1]);
            }
            if (y < PathSeekerModel.RowCount - 1) //7
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x, y + 1]);
            }
            if (x < PathSeekerModel.ColumnCount - 1 && y < PathSeekerModel.RowCount - 1) //8
            {
                retValue.Add(PathSeekerModel.NodeSearchFieldMap[x + 1, y + 1]);
            }
            return retValue;
        }

    }
}
