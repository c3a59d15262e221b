/*
 * Runs a grid path search and trims the result to a stopping point near buildings. Setup sizes the
 * per-cell buffers; each Search then either answers at once, draws a straight line when no
 * walkable types are given, or runs a best-first search over the shared NodeSearchFieldMap from
 * the target back to the origin. GeneratePath follows parent tile IDs into the caller's list, and
 * when a range is set it asks CalculateHeatmap for a distance field around buildings met on the
 * route and cuts the path where it first comes in range. NormalizePath then shortens a path ending
 * inside a building when per-tile costs were given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.signal.impl;

namespace jalnemex.strategy.pathfinding
{

    public class PathFoundSignal : Signal<int, int, List<Vector2>> { }

    /// <summary>
    /// Carries both the inputs and the results of one Search. Callers fill From, To, Walkables,
    /// Range, Costs and SightMask and supply a non-null Path list; Search writes the route into
    /// Path and sets Target, TotalCost and Redirected. Costs, when given, is read at index x + y *
    /// sizeX.
    /// </summary>
    public class PathfindingSearchParams
    {
        public int[] Costs;
        public float TotalCost;
        public NodeType Walkables;
        public float Range;
        public bool Redirected;
        public List<Node> Path;
        public jalnemex.strategy.core.Coordinate Target;
        public jalnemex.strategy.core.Coordinate To;
        public jalnemex.strategy.core.Coordinate From;
        public NodeType SightMask;
        public HashSet<int> SightmaskExceptions;
    }

    /// <summary>
    /// One per grid cell, reused across heatmap builds. X and Y are the cell itself; TX and TY are
    /// the footprint tile that the distance wave reaching this cell started from.
    /// </summary>
    public class HeatmapNode
    {
        public int X;
        public int Y;

        public int TX; //target x
        public int TY; //target y
    }
    public class PathSeeker
    {
        #region Dependencies

        /// <summary>
        /// Copy of the injected model taken in OnPostConstruct; the search code reads the grid
        /// through this field.
        /// </summary>
        protected PathSeekerModel pathSeekerModel;
        [Inject]
        public PathSeekerModel PathSeekerModel
        { get; set; }
        [Inject]
        public NodeDataProcessor NodeDataProcessor
        { get; set; }
        [Inject]
        public jalnemex.strategy.scene.map.MapModel MapModel
        { get; set; }
        [Inject]
        public jalnemex.strategy.entity.EntityService EntityService
        { get; set; }
        [Inject]
        public jalnemex.core.repositories.IComponentRepository<jalnemex.strategy.entity.EntityViewImmutableModel, jalnemex.strategy.entity.EntityType> EntityViewImmutableModels
        { get; set; }
        [Inject]
        public jalnemex.strategy.ai.GameEntityService GameEntityService
        { get; set; }
        #endregion


        /// <summary>
        /// Unsorted open list in which only the first _numOpen entries are live. Its size is the
        /// whole grid, which is enough because a node enters at most once per search.
        /// </summary>
        private Node[] _open;
        private HeatmapNode[] _heatmapNodes;
        private Node _startNode;

        private Node _endNode;

        private NodeType _walkables;
        private PathfindingSearchParams _param;
        private int[] _costs;
        /// <summary>
        /// _proc flags cells already queued during a heatmap build; _heatmap holds the distance
        /// field that CalculateHeatmap writes.
        /// </summary>
        private int[] _proc;
        private float[] _heatmap;
        private List<HeatmapNode> _src, _dst;

        /// <summary>
        /// _searchIndex is stamped onto nodes as they are reached, so a node whose SearchIndex
        /// equals the current value counts as seen without resetting the grid between searches.
        /// </summary>
        private int _searchIndex, _numOpen;
        private const int _numSides = 8;
        private int _sizeX;
        private int _sizeY;

        /// <summary>
        /// Runs after injection, so the field holds the injected PathSeekerModel.
        /// </summary>
        [PostConstruct]
        public void OnPostConstruct()
        {
            pathSeekerModel = PathSeekerModel;
        }

        /// <summary>
        /// Must run before Search, since it allocates every per-cell buffer for a sizeX by sizeY
        /// grid.
        /// </summary>
        public void Setup(int sizeX, int sizeY)
        {
            _sizeX = sizeX;
            _sizeY = sizeY;

            _open = new Node[_sizeX * _sizeY];
            _heatmapNodes = new HeatmapNode[_sizeX * _sizeY];

            _searchIndex = 0;
            _numOpen = 0;

            _proc = new int[_sizeX * _sizeY];
            _heatmap = new float[_sizeX * _sizeY];
            _src = new List<HeatmapNode>();
            _dst = new List<HeatmapNode>();

            // Heatmap nodes are stored row-major, so cell (x, y) sits at x + y * sizeX, the same
            // index used for costs and the entity mask.
            int i = 0;
            for (int y = 0; y < sizeY; y++)
            {
                for (int x = 0; x < sizeX; x++)
                {
                    _heatmapNodes[i++] = new HeatmapNode()
                    {
                        X = x,
                        Y = y,

                        TX = x,
                        TY = y
                    };
                }
            }
        }

        /// <summary>
        /// Returns false for a null Path, out-of-range coordinates or no route, and true otherwise.
        /// The route runs from From to To with the start node first.
        /// </summary>
        public bool Search(PathfindingSearchParams param)
        {
            if (param.Path == null)
            {
                Debug.LogError("Null list passed as a parameter to PathSeeker.Search");
                return false;
            }

            int toX = (int)param.To.X;
            int toY = (int)param.To.Y;
            int fromX = (int)param.From.X;
            int fromY = (int)param.From.Y;

            param.TotalCost = 0.0f;
            param.Redirected = false;
            // Both endpoints must lie inside the grid given to Setup: 0 to sizeX - 1 by 0 to sizeY
            // - 1.
            bool invalid = toX > _sizeX - 1 || toY > _sizeY - 1 || fromX > _sizeX - 1 || fromY > _sizeY - 1;
            invalid = invalid || toX < 0 || toY < 0 || fromX < 0 || fromY < 0;
            if (invalid)
            {
                return false;
            }

            Node to = pathSeekerModel.NodeSearchFieldMap[toX, toY];
            Node from = pathSeekerModel.NodeSearchFieldMap[fromX, fromY];

            // Same tile: the path is that node twice and TotalCost stays 0. These early branches
            // append to Path without clearing it, while GeneratePath clears it first.
            if (ReferenceEquals(to, from))
            {
                param.Path.Add(from);
                param.Path.Add(to);
                param.Target = new core.Coordinate(to.X, to.Y);
                return true;
            }

            // No walkable types means no grid search: the route is a straight line that stops
            // Range short of the target.
            if (param.Walkables == 0)
            {
                core.Coordinate fromCoordinate = (core.Coordinate)from;
                core.Coordinate toCoordinate = (core.Coordinate)to;
                float magnitude = (toCoordinate - fromCoordinate).Magnitude;
                // Already within Range, so the path is the origin twice.
                if (magnitude < param.Range)
                {
                    param.Path.Add(from);
                    param.Path.Add(from);
                }
                else
                {
                    // Example: from (0,0), to (10,0), Range 3 gives magnitude 10 and the point
                    // (7,0), which is floored into a new Node not taken from the grid.
                    core.Coordinate pointInRange = fromCoordinate + (toCoordinate - fromCoordinate).Normalized * (magnitude - param.Range);
                    param.Path.Add(from); 
                    param.Path.Add(new Node(Mathf.FloorToInt(pointInRange.X), Mathf.FloorToInt(pointInRange.Y)));
                }

                Node lst = param.Path[param.Path.Count - 1];
                param.Target = toCoordinate;
                // TotalCost is the straight distance actually covered: 7 in the example above, 0
                // when already in range.
                param.TotalCost = (fromCoordinate - (core.Coordinate)lst).Magnitude;
                return true;
            }

            // A new stamp marks every node from earlier searches as unseen.
            _searchIndex++;
            _numOpen = 1;
            _open[0] = to;

            // The search runs backwards, from To towards From, so the parent chain read from From
            // in GeneratePath lists the route in travel order.
            _startNode = to;
            _endNode = from;
            _walkables = param.Walkables;
            _costs = param.Costs;
            _param = param;

            // Parent -1 marks the root; GeneratePath logs an error and stops if it meets it early.
            to.Parent = -1;
            to.SearchIndex = _searchIndex;
            to.Depth = 0;
            to.G = 0.0f;
            to.H = CalcHeuristic(to, from);

            int loops = 0;
            // Each pass takes the open node with the lowest F by a linear scan and removes it by
            // moving the last live entry into its slot, so the order of the open list carries no
            // meaning.
            while (_numOpen > 0)
            {
                loops++;
                Node node = _open[0];
                int bestIndex = 0;
                for (int i = 1; i < _numOpen; i++)
                {
                    Node n = _open[i];
                    if (n.F < node.F)
                    {
                        node = n;
                        bestIndex = i;
                    }
                }
                _numOpen--;
                _open[bestIndex] = _open[_numOpen];

                // Reaching From ends the search; when per-tile costs were given, NormalizePath may
                // still shorten the route.
                if (ReferenceEquals(node, _endNode))
                {
                    GeneratePath(node, to, param.Path, param.Range);
                    if (param.Costs != null)
                    {
                        NormalizePath();
                    }
                    return true;
                }

                LoadNeighbors(node.X, node.Y, node);
            }

            return false;
        }
        /// <summary>
        /// Same eight directions and bounds as NodeDataProcessor.GetNeighborNodes, but each
        /// candidate goes through TryAddNeighbor.
        /// </summary>
        private void LoadNeighbors(int x, int y, Node parentNode)
        {

            if (x > 0 && y > 0) //1
            {
                TryAddNeighbor(x - 1, y - 1, parentNode);
            }
            if (y > 0) //2
            {
                TryAddNeighbor(x, y - 1, parentNode);
            }
            if (x < pathSeekerModel.ColumnCount - 1 && y > 0) //3
            {
                TryAddNeighbor(x + 1, y - 1, parentNode);
            }
            if (x > 0) //4
            {
                TryAddNeighbor(x - 1, y, parentNode);
            }
            if (x < pathSeekerModel.ColumnCount - 1) //5
            {
                TryAddNeighbor(x + 1, y, parentNode);
            }
            if (x > 0 && y < pathSeekerModel.RowCount - 1) //6
            {
                TryAddNeighbor(x - 1, y + 1, parentNode);
            }
            if (y < pathSeekerModel.RowCount - 1) //7
            {
                TryAddNeighbor(x, y + 1, parentNode);
            }
            if (x < pathSeekerModel.ColumnCount - 1 && y < pathSeekerModel.RowCount - 1) //8
            {
                TryAddNeighbor(x + 1, y + 1, parentNode);
            }
        }
        private void TryAddNeighbor(int x, int y, Node parentNode)
        {
            Node node = pathSeekerModel.NodeSearchFieldMap[x, y];
            bool walkable = (_walkables & node.Type) > 0;
            // A node is taken only the first time it is reached in this search, and only if its
            // type shares a bit with the walkable mask; its G and Parent are not revised
            // afterwards.
            if (node.SearchIndex != _searchIndex && walkable)
            {
                node.Parent = parentNode.TileID;
                node.H = CalcHeuristic(node, _endNode);
                node.G = parentNode.G + GetCost(node, parentNode);
                node.F = node.G + node.H;
                // Per-tile costs are added to F only, not to G, so they steer which node is
                // expanded next without entering TotalCost.
                if (_costs != null)
                {
                    int traversalCost = _costs[x + y * _sizeX];
                    node.F += traversalCost;
                }
                node.SearchIndex = _searchIndex;
                node.Depth = parentNode.Depth + 1;
                _open[_numOpen++] = node;
            }
        }

        /// <summary>
        /// Diagonal steps cost 1.42 and orthogonal steps 1; G sums these along the route.
        /// </summary>
        private float GetCost(Node node, Node currentNode)
        {
            if (node.X != currentNode.X && node.Y != currentNode.Y)
            {
                return 1.42f;

            }
            return 1f;
        }
        /// <summary>
        /// Octile distance: steps + (√2 - 2) * min equals max + (√2 - 1) * min. For dx = 3, dy = 1
        /// it gives 4 - 0.586 = 3.414.
        /// </summary>
        private float CalcHeuristic(Node node, Node destNode)
        {
            float diagWeight = Mathf.Sqrt(2) - 2;

            int dx = node.X - destNode.X;
            int dy = node.Y - destNode.Y;

            // Branch-free absolute value: dx >> 31 is -1 for negatives, so -3 becomes (-3 ^ -1) +
            // 1 = 2 + 1 = 3, and non-negatives pass unchanged.
            int sdx = (dx ^ (dx >> 31)) - (dx >> 31);
            int sdy = (dy ^ (dy >> 31)) - (dy >> 31);
            int min = Math.Min(sdx, sdy);
            int steps = sdx + sdy;

            return steps + diagWeight * min;
        }

        /// <summary>
        /// Walks Depth parent links from the end node and then appends the start node, giving Depth
        /// + 1 nodes from From to To. Target becomes To, and TotalCost becomes the G of From, the
        /// summed step costs without per-tile costs.
        /// </summary>
        private void GeneratePath(Node node, Node startNode, List<Node> path, float range)
        {

            int l = node.Depth;            
            if(path.Capacity < l + 1)
            {
                path.Capacity = l + 1;
            }
            path.Clear();
            for (int i = 0; i < l; i++)
            {

                path.Add(node);
                if (node.Parent == -1)
                {
                    Debug.LogError("(Pathfinding) Invalid parent id for the node detected!");
                    return;
                }
                // Parent holds a TileID, decoded here as row-major with _sizeX columns; the | 0
                // leaves the integer unchanged.
                int y = (node.Parent / _sizeX) | 0;
                int x = node.Parent % _sizeX;
                node = pathSeekerModel.NodeSearchFieldMap[x, y];
            }
            path.Add(startNode);             

            _param.Target = new core.Coordinate(startNode.X, startNode.Y);
            _param.TotalCost = path[0].G;
            // With a range, the path is cut where it first comes within range of a living, visible
            // building it passes. Tiles are checked from the target end backwards, and for each
            // new building met a heatmap of range + 2 rings is built around it.
            if (range > 0.0f)
            {
                // Heat is 1 on the footprint itself, so adding 1 makes range count tiles outside
                // it: Range 2 accepts heat 1 to 3.
                range += 1.0f;
                int safeGuard = 0;
                int lastMaskId = -1;

                for (int j = path.Count - 1; j >= 0; j--)
                {
                    Node n = path[j];
                    int tileId = n.X + n.Y * _sizeX;
                    int maskId = MapModel.EntityMask[tileId];
                    safeGuard++;
                    if (maskId > -1 && lastMaskId != maskId && IsValidBuilding(maskId))
                    {
                        CalculateHeatmap(maskId, range + 2, _heatmap);
                        // Scans the route from its start up to the building tile. A tile of a
                        // different valid building ends the scan and records this building in
                        // lastMaskId, so the next tile of the same building does not rebuild its
                        // heatmap.
                        for (int i = 0; i <= j; i++)
                        {
                            Node tile = path[i];
                            int heatMaskId = MapModel.EntityMask[tile.X + tile.Y * _sizeX];
                            if (heatMaskId > -1 && heatMaskId != maskId && IsValidBuilding(heatMaskId))
                            {
                                lastMaskId = maskId;
                                break;
                            }
                            int heatTileId = tile.X + tile.Y * _sizeX;
                            float heat = _heatmap[heatTileId];
                            // The first tile whose heat lies between 1 and range is where the
                            // route stops: everything after index i is removed and Target becomes
                            // the building tile n. Heat -1 (sight blocked) and 0 (unreached) never
                            // match.
                            if (heat >= 1.0f && heat <= range)
                            {
                                int c = path.Count - i - 1;
                                _param.Target = new jalnemex.strategy.core.Coordinate(n.X, n.Y);
                                // safeGuard counts tiles checked from the end; above 1 the
                                // stopping building is not on the route's final tile, so the route
                                // is flagged as redirected.
                                if (safeGuard > 1)
                                {
                                    _param.Redirected = true;
                                }
                                path.RemoveRange(i + 1, c);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a mask entity ID as a building entity before the checks below.
        /// </summary>
        protected bool IsValidBuilding(int entityID)
        {
            return IsValidBuilding(strategy.core.GameEntity.Building(entityID));
        }

        /// <summary>
        /// A building counts only with a non-negative ID and while GameEntityService reports it
        /// alive and visible.
        /// </summary>
        protected bool IsValidBuilding(jalnemex.strategy.core.GameEntity entity)
        {
            if (entity.ID < 0)
            {
                return false;
            }

            if (!GameEntityService.IsEntityAlive(entity))
            {
                return false;
            }

            if (!GameEntityService.IsEntityVisible(entity))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// False when no building stands at the coordinate.
        /// </summary>
        protected bool IsValidBuildingOnCoordinate(core.Coordinate coordinate)
        {
            jalnemex.strategy.core.GameEntity e;
            if (!GameEntityService.GetBuildingAtPosition(coordinate, out e))
            {
                return false;
            }

            return IsValidBuilding(e);
        }

        protected bool IsValidBuidlingOnCoordinates(int x, int y)
        {
            return IsValidBuildingOnCoordinate(new core.Coordinate(x, y));
        }
        /// <summary>
        /// When the route ends on a valid building, walks back from the end and keeps the path only
        /// up to the nearest tile that is neither part of that building nor another valid building,
        /// flagging the route as redirected. Routes ending elsewhere, or with no such tile, are
        /// left unchanged.
        /// </summary>
        private void NormalizePath()
        {
            List<Node> path = _param.Path;
            Node lastNode = path[path.Count - 1];
            int maskId = MapModel.EntityMask[lastNode.X + lastNode.Y * _sizeX];
            if (maskId > -1 && IsValidBuilding(maskId))
            {
                for (int i = path.Count - 1; i >= 0; i--)
                {
                    Node n = path[i];
                    int maskNeighId = MapModel.EntityMask[n.X + n.Y * _sizeX];
                    if (maskNeighId != maskId && !IsValidBuilding(maskNeighId))
                    {
                        int c = path.Count - i - 1;
                        path.RemoveRange(i + 1, c);
                        _param.Redirected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a ring-by-ring distance field around one building, written into heatmap: 1 on its
        /// footprint, about n + 1 on cells n steps away in sight of it, and -1 where the line back
        /// to the footprint crosses a tile outside the sight mask. Cells beyond the ring limit stay
        /// 0.
        /// </summary>
        private void CalculateHeatmap(int entityId, float range, float[] heatmap)
        {
            jalnemex.strategy.entity.EntityMutableModel model = EntityService.GetInstance(entityId);
            jalnemex.strategy.entity.EntityViewImmutableModel view = EntityViewImmutableModels.GetByOwner(model.Type);
            float sdrt = UnityEngine.Mathf.Sqrt(2.0f);
            Array.Clear(_proc, 0, _proc.Length);
            Array.Clear(heatmap, 0, heatmap.Length);
            _src.Clear();
            _dst.Clear();

            // Only the corner tile's type is saved, and every footprint tile is reset to it at the
            // end.
            NodeType originalType = pathSeekerModel.NodeSearchFieldMap[(int)model.Coordinates.x, (int)model.Coordinates.y].Type;
            int xx = (int)model.Coordinates.x;
            int yy = (int)model.Coordinates.y;
            int mx = (int)model.Coordinates.x + view.Size;
            int my = (int)model.Coordinates.y + view.Size;

            // Footprint tiles are set to Invisible while the wave runs so the sight test does not
            // block them; each is seeded with itself as target and queued as ring 0.
            for (int y = yy; y < my; y++)
            {
                for (int x = xx; x < mx; x++)
                {
                    pathSeekerModel.NodeSearchFieldMap[x, y].Type = NodeType.Invisible;
                    int i = x + y * _sizeX;
                    HeatmapNode node = _heatmapNodes[i];
                    _proc[i] = 1;
                    heatmap[i] = 0.0f;
                    node.TX = x;
                    node.TY = y;
                    _src.Add(node);
                }
            }
            int n = 0;
            while (_src.Count > 0)
            {
                for (int i = 0; i < _src.Count; i++)
                {
                    HeatmapNode node = _src[i];
                    int x = node.X;
                    int y = node.Y;
                    int index = x + y * _sizeX;

                    // Each cell takes its value from the neighbour one step towards its target,
                    // normally set by an earlier ring. A -1 there spreads, and a cell whose type
                    // misses the sight mask turns -1 itself; otherwise the cell gets that value
                    // plus 1. For a 1×1 building at (5,5), cells (6,5) and (6,6) both read (5,5)
                    // and get 2.
                    if (heatmap[index] == 0)
                    {
                        int dx = x == node.TX ? 0 : x < node.TX ? 1 : -1;
                        int dy = y == node.TY ? 0 : y < node.TY ? 1 : -1;

                        float d = heatmap[x + dx + (y + dy) * _sizeX];
                        NodeType nodeType = pathSeekerModel.NodeSearchFieldMap[x, y].Type;

                        // A SightMask of 0 falls back to Land | Building.
                        NodeType sightMask = _param.SightMask == 0 ? (NodeType.Land | NodeType.Building) : _param.SightMask;
                        bool searchUnvisible = (nodeType & sightMask) == 0 && nodeType != NodeType.Invisible;
                        if (d == -1.0f || searchUnvisible)
                        {
                            heatmap[index] = -1.0f;
                        }
                        else
                        {
                            float hv = d + 1;
                            heatmap[index] = hv;
                        }
                    }

                    // The four orthogonal neighbours not yet queued join the next ring and inherit
                    // this cell's target, so the wave keeps pointing back at the same footprint
                    // tile.
                    index = x - 1 + y * _sizeX;
                    if (x > 0 && _proc[index] == 0)
                    {
                        _proc[index] = 1;
                        HeatmapNode nn = _heatmapNodes[index];
                        nn.TX = node.TX;
                        nn.TY = node.TY;
                        _dst.Add(nn);
                    }

                    index = x + (y - 1) * _sizeX;
                    if (y > 0 && _proc[index] == 0)
                    {
                        _proc[index] = 1;
                        HeatmapNode nn = _heatmapNodes[index];
                        nn.TX = node.TX;
                        nn.TY = node.TY;
                        _dst.Add(nn);
                    }

                    index = x + 1 + y * _sizeX;
                    if (x < _sizeX - 1 && _proc[index] == 0)
                    {
                        _proc[index] = 1;
                        HeatmapNode nn = _heatmapNodes[index];
                        nn.TX = node.TX;
                        nn.TY = node.TY;
                        _dst.Add(nn);
                    }

                    index = x + (y + 1) * _sizeX;
                    if (y < _sizeY - 1 && _proc[index] == 0)
                    {
                        _proc[index] = 1;
                        HeatmapNode nn = _heatmapNodes[index];
                        nn.TX = node.TX;
                        nn.TY = node.TY;
                        _dst.Add(nn);
                    }
                }
                n++;
                // Stops after (int)range rings; GeneratePath passes range + 2, for example 5 rings
                // when Range is 2.
                if (n >= (int)range)
                {
                    break;
                }
                _src.Clear();

                // Swapping the lists reuses the cleared one as the next ring's output.
                List<HeatmapNode> t = _src;
                _src = _dst;
                _dst = t;
            }

            for (int y = yy; y < my; y++)
            {
                for (int x = xx; x < mx; x++)
                {
                    pathSeekerModel.NodeSearchFieldMap[x, y].Type = originalType;
                }
            }
        }
    }
}
