using System;
using System.Collections.Generic;
using jalnemex.strategy.pathfinding;
using UnityEngine;

namespace jalnemex.strategy.core
{
    /// <summary>
    /// A position on the map grid in cell units; whole values name a cell's origin, fractional
    /// values lie inside it (a unit walking between cells).
    /// </summary>
    public struct Coordinate
    {
        public float X;
        public float Y;

        /// <summary>
        /// Off the map, so it never equals a real cell (not even (0,0)).
        /// </summary>
        public static readonly Coordinate Empty = new Coordinate(-1f, -1f);

        public Coordinate(float x, float y)
        {
            X = x;
            Y = y;
        }

        public bool IsEmpty
        {
            get { return Equals(Empty); }
        }

        public float Magnitude
        {
            get { return (float) Math.Sqrt(X * X + Y * Y); }
        }

        /// <summary>
        /// Same direction with length 1; a zero coordinate stays zero.
        /// </summary>
        public Coordinate Normalized
        {
            get
            {
                var magnitude = Magnitude;
                return magnitude > 0f ? new Coordinate(X / magnitude, Y / magnitude) : new Coordinate(0f, 0f);
            }
        }

        public static Coordinate operator +(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.X + b.X, a.Y + b.Y);
        }

        public static Coordinate operator -(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.X - b.X, a.Y - b.Y);
        }

        public static Coordinate operator *(Coordinate a, float factor)
        {
            return new Coordinate(a.X * factor, a.Y * factor);
        }

        public static implicit operator Coordinate(Node node)
        {
            return new Coordinate(node.X, node.Y);
        }

        public static float Distance(Coordinate a, Coordinate b)
        {
            return (b - a).Magnitude;
        }

        /// <summary>
        /// Length of the whole path, leg by leg.
        /// </summary>
        public static float Distance(List<Coordinate> path)
        {
            var distance = 0f;
            for (int i = 1; i < path.Count; i++)
            {
                distance += Distance(path[i - 1], path[i]);
            }
            return distance;
        }

        public static Vector2 ToVector2(Coordinate coordinate)
        {
            return new Vector2(coordinate.X, coordinate.Y);
        }

        public static Coordinate FromVector2(Vector2 vector)
        {
            return new Coordinate(vector.x, vector.y);
        }

        /// <summary>
        /// Cell that holds the coordinate: (2.9, -0.5) gives (2, -1).
        /// </summary>
        public static Coordinate Floor(Coordinate coordinate)
        {
            return new Coordinate(Mathf.Floor(coordinate.X), Mathf.Floor(coordinate.Y));
        }

        /// <summary>
        /// Rotates point around center by the given radians.
        /// </summary>
        public static Coordinate RotateByRadians(Coordinate center, Coordinate point, float radians)
        {
            var offset = point - center;
            var cos = Mathf.Cos(radians);
            var sin = Mathf.Sin(radians);
            var x = offset.X * cos + offset.Y * sin;
            var y = offset.Y * cos - offset.X * sin;
            return new Coordinate(x, y) + center;
        }

        /// <summary>
        /// The last path node reached after travelling the given share (0..1) of the path's
        /// length; only 1 reaches the final node.
        /// </summary>
        public static Coordinate GetCurrentCoordinate(List<Coordinate> path, float percent)
        {
            var travelled = Distance(path) * percent;
            var result = path[0];
            for (int i = 1; i < path.Count; i++)
            {
                var leg = Distance(path[i - 1], path[i]);
                if (travelled < leg)
                {
                    break;
                }
                travelled -= leg;
                result = path[i];
            }
            return result;
        }

        /// <summary>
        /// The exact point after travelling the given share (0..1) of the path's length, between
        /// nodes; e.g. 0.25 along (0,0)-(4,0) gives (1,0).
        /// </summary>
        public static Coordinate GetCurrentCoordinateFloat(List<Coordinate> path, float percent)
        {
            var travelled = Distance(path) * percent;
            for (int i = 1; i < path.Count; i++)
            {
                var from = path[i - 1];
                var to = path[i];
                var leg = Distance(from, to);
                if (travelled < leg)
                {
                    return from + (to - from) * (travelled / leg);
                }
                travelled -= leg;
            }
            return path[path.Count - 1];
        }
    }
}
