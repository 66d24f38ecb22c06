/*
 * Orders QuadValues for sorting by one of two rules: squared planar distance from Reference to
 * each value's Point, or X and then Y. The parameterless constructor picks the X-then-Y order with
 * the origin as reference; the other constructor picks distance to the given point. CompareAs can
 * be switched afterwards.
 */
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Collections;

namespace BelleRex.Geometry.Operation.Search.Quadtree
{
    public class QuadValueComparer : IComparer<QuadValue>
    {
        public enum CompareType
        {
            ShortestDistanceToReference,
            MinimumX,
        }

        private Point3d _Referense;

        public Point3d Reference
        {
            get
            {
                return _Referense;
            }
            set
            {
                _Referense = value;
            }
        }

        public CompareType CompareAs { get; set; }

        public QuadValueComparer()
        {
            _Referense = Point3d.Origin;
            CompareAs = CompareType.MinimumX;
        }

        public QuadValueComparer(Point3d reference)
        {
            _Referense = reference;
            CompareAs = CompareType.ShortestDistanceToReference;
        }

        public int Compare(QuadValue p1, QuadValue p2)
        {
            switch (CompareAs)
            {
                case CompareType.ShortestDistanceToReference:
                    {
                        // Squared distances keep the same order as true distances without a square
                        // root. Example: with reference (0,0), points (3,4) and (1,1) give 25 and
                        // 2, so the second sorts first.
                        double x1 = p1.Point.X - _Referense.X;
                        double y1 = p1.Point.Y - _Referense.Y;
                        double dist1 = x1 * x1 + y1 * y1;

                        double x2 = p2.Point.X - _Referense.X;
                        double y2 = p2.Point.Y - _Referense.Y;
                        double dist2 = x2 * x2 + y2 * y2;

                        if (dist1 < dist2)
                        {
                            return -1;
                        }
                        else if (dist1 > dist2)
                        {
                            return 1;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                case CompareType.MinimumX:
                    {
                        // Orders by X first and uses Y only to break ties. Example: (1,5) against
                        // (1,3) has equal X and a larger Y, so it returns 1.
                        if (p1.Point.X < p2.Point.X)
                        {
                            return -1;
                        }
                        else if (p1.Point.X == p2.Point.X)
                        {
                            if (p1.Point.Y < p2.Point.Y)
                            {
                                return -1;
                            }
                            else if (p1.Point.Y == p2.Point.Y)
                            {
                                return 0;
                            }
                            else if (p1.Point.Y > p2.Point.Y)
                            {
                                return 1;
                            }
                        }
                        else if (p1.Point.X > p2.Point.X)
                        {
                            return 1;
                        }

                        // Reached when a comparison involving NaN makes none of the tests true, so
                        // such values compare as equal.
                        return 0;
                    }
            }

            return 0;
        }
    }
}
