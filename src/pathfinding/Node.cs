/*
 * Defines a grid cell used by the path search, holding its coordinates, cost values (G, H, F), map
 * tile id, node type, search bookkeeping and the index of its parent node. NodeComparer orders
 * nodes by F with the larger F first, so that a sort leaves the cheapest node last.
 */
namespace jalnemex.strategy.pathfinding
{
    using System;
    using System.Collections.Generic;
    using jalnemex.strategy.core;

    public class Node
    {
        public int X;
        public int Y;

        //Ціна переходу
        public float G;

        //Оцінка 
        public float H;

        //Загальна ціна
        public float F;

        public int Index;
        public int TileID;

        //Тип вузла
        public NodeType Type;

        public Int32 Depth;
        //Індекс пошуку 
        public Int32 SearchIndex;

        //Посилання на батьківський вузол.
        public int Parent;
        
        public Node(int x, int y)
        {
            X = x;
            Y = y;
        }

        public Node(Coordinate coordinate)
        {
            // The cast truncates fractional coordinates toward zero, so 2.9 becomes 2.
            X = (int) coordinate.X;
            Y = (int) coordinate.Y;
        }
        
        public override string ToString()
        {
            return string.Format("x = {0}, y = {1}, id = {2}", X, Y,TileID);
        }

        /// <summary>
        /// Only Land counts as walkable, so both Wall and Building nodes block movement.
        /// </summary>
        public bool Walkable
        {
            get { return Type == NodeType.Land; }
        }
    }

    public class NodeComparer : IComparer<Node>
    {
        static NodeComparer _default;

        public NodeComparer()
        {
        }

        public static NodeComparer Default
        {
            // The comparer is created on first access and the same instance is returned
            // afterwards.
            get { return _default ?? (_default = new NodeComparer()); }
        }

        /// <summary>
        /// The order is descending by F: x.F = 5 and y.F = 3 returns -1, so x sorts before y; equal
        /// F returns 0.
        /// </summary>
        public int Compare(Node x, Node y)
        {
            if (x.F < y.F)
                return 1;
            if (x.F > y.F)
                return -1;
            return 0;
        }
    }
    
    
}
