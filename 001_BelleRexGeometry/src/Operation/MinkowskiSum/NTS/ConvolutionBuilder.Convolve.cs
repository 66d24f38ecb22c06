using System;
using System.Collections.Generic;
using GeoAPI.Geometries;
using GeoAPI.Coordinates;

namespace BelleRex.Geometry.Operation.MinkowskiSum.NTS
{
    public partial class ConvolutionBuilder<TCoordinate>
    {
        /// <summary>
        /// Lists the points of both rings with the vector from each point to the next one:
        /// points1 first (Primary), then points2. The rings are open (no closing point) and have
        /// their area on the left.
        /// </summary>
        private void Init(List<TCoordinate> points1, List<TCoordinate> points2)
        {
            _AllPoints = new List<PointVec>();
            AddPoints(points1, true);
            _NumPointsInPrimary = _AllPoints.Count;
            AddPoints(points2, false);
        }

        private void AddPoints(List<TCoordinate> points, bool primary)
        {
            for (int i = 0; i < points.Count; i++)
            {
                TCoordinate p = points[i];
                TCoordinate q = points[(i + 1) % points.Count];
                PointVec pv = new PointVec();
                pv.Point = p;
                pv.Vec = _GeoFactory.CoordinateFactory.Create(q[Ordinates.X] - p[Ordinates.X], q[Ordinates.Y] - p[Ordinates.Y]);
                pv.Id = i;
                pv.Primary = primary;
                _AllPoints.Add(pv);
            }
        }

        /// <summary>
        /// The convolution cycles of the two rings. The state (i, j) is the point p_i + q_j; an
        /// edge of one ring moves the state along that ring when the edge direction lies in the
        /// turn of the other ring at its vertex: forward for a left (convex) turn, backward for a
        /// right (reflex) turn. Parallel directions count the primary edge first. The moves are
        /// then walked into closed cycles, each starting at _StartPoint.
        /// </summary>
        public List<ICoordinateSequence<TCoordinate>> Convolve()
        {
            int n = _NumPointsInPrimary;
            int m = _AllPoints.Count - n;
            List<ICoordinateSequence<TCoordinate>> cycles = new List<ICoordinateSequence<TCoordinate>>();
            if (n < 3 || m < 3) return cycles;

            List<int>[] moves = new List<int>[n * m];
            for (int k = 0; k < moves.Length; k++) moves[k] = new List<int>();

            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < m; j++)
                {
                    // Edge i of the primary ring at vertex j of the secondary ring.
                    int turn = EdgeInTurn(_AllPoints[n + (j + m - 1) % m], _AllPoints[n + j], _AllPoints[i].Vec, true);
                    if (turn > 0) moves[State(i, j, n, m)].Add(State(i + 1, j, n, m));
                    else if (turn < 0) moves[State(i + 1, j, n, m)].Add(State(i, j, n, m));

                    // Edge j of the secondary ring at vertex i of the primary ring.
                    turn = EdgeInTurn(_AllPoints[(i + n - 1) % n], _AllPoints[i], _AllPoints[n + j].Vec, false);
                    if (turn > 0) moves[State(i, j, n, m)].Add(State(i, j + 1, n, m));
                    else if (turn < 0) moves[State(i, j + 1, n, m)].Add(State(i, j, n, m));
                }
            }

            int[] used = new int[moves.Length];
            for (int s = 0; s < moves.Length; s++)
            {
                while (used[s] < moves[s].Count)
                {
                    _StartIndex = s;
                    _StartPoint = StatePoint(s, m);
                    List<TCoordinate> cycle = new List<TCoordinate>();
                    cycle.Add(_StartPoint);
                    int current = s;
                    while (used[current] < moves[current].Count)
                    {
                        current = moves[current][used[current]++];
                        cycle.Add(StatePoint(current, m));
                    }
                    // Every state has as many moves in as out, so a walk can only stop where it
                    // started; anything else is a rounding inconsistency in the turn tests.
                    if (current != _StartIndex)
                        throw new InvalidOperationException("Convolution cycle does not close.");
                    cycles.Add(_GeoFactory.CoordinateSequenceFactory.Create(cycle));
                }
            }
            return cycles;
        }

        private static int State(int i, int j, int n, int m)
        {
            return (i % n) * m + (j % m);
        }

        private TCoordinate StatePoint(int state, int m)
        {
            TCoordinate p = _AllPoints[state / m].Point;
            TCoordinate q = _AllPoints[_NumPointsInPrimary + state % m].Point;
            return _GeoFactory.CoordinateFactory.Create(p[Ordinates.X] + q[Ordinates.X], p[Ordinates.Y] + q[Ordinates.Y]);
        }

        /// <summary>
        /// +1 when the direction d lies in the left turn at vertex (from prev.Vec to vertex.Vec),
        /// -1 when it lies in the right turn, 0 otherwise (straight or reversing vertex included).
        /// Angles are measured counter-clockwise from the incoming direction. In a left turn a
        /// primary edge takes the half-open range (in, out] and a secondary edge [in, out); in a
        /// right turn the ranges are (out, in] and [out, in). So parallel edges are counted once.
        /// </summary>
        private static int EdgeInTurn(PointVec prev, PointVec vertex, TCoordinate d, bool primaryEdge)
        {
            TCoordinate vin = prev.Vec;
            TCoordinate vout = vertex.Vec;
            double turn = Cross(vin, vout);
            if (turn == 0.0) return 0;

            bool atIn = Cross(vin, d) == 0.0 && Dot(vin, d) > 0.0;
            int cmp = CompareAngle(vin, d, vout);
            if (turn > 0.0)
            {
                if (primaryEdge) return (!atIn && cmp <= 0) ? 1 : 0;
                return cmp < 0 ? 1 : 0;
            }
            if (primaryEdge) return (atIn || cmp > 0) ? -1 : 0;
            return cmp >= 0 ? -1 : 0;
        }

        /// <summary>Compares the counter-clockwise angles from direction from to a and to b.</summary>
        private static int CompareAngle(TCoordinate from, TCoordinate a, TCoordinate b)
        {
            int ha = HalfPlane(from, a);
            int hb = HalfPlane(from, b);
            if (ha != hb) return ha < hb ? -1 : 1;
            double c = Cross(a, b);
            if (c > 0.0) return -1;
            if (c < 0.0) return 1;
            return 0;
        }

        /// <summary>0 for angles in [0, pi) from direction from, 1 for [pi, 2 pi).</summary>
        private static int HalfPlane(TCoordinate from, TCoordinate v)
        {
            double c = Cross(from, v);
            if (c > 0.0) return 0;
            if (c < 0.0) return 1;
            return Dot(from, v) > 0.0 ? 0 : 1;
        }

        private static double Cross(TCoordinate a, TCoordinate b)
        {
            return a[Ordinates.X] * b[Ordinates.Y] - a[Ordinates.Y] * b[Ordinates.X];
        }

        private static double Dot(TCoordinate a, TCoordinate b)
        {
            return a[Ordinates.X] * b[Ordinates.X] + a[Ordinates.Y] * b[Ordinates.Y];
        }
    }
}
