/*
 * Keeps an axis-aligned rectangle over 64-bit integer points as two corners. Every constructor
 * orders the corners so that the lower-left corner holds the smaller X and the smaller Y. A box
 * grows in place through Merge with a point or with another box. It can be asked whether it
 * contains a point or overlaps another box, and in both tests the boundary counts as inside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Math.LongInt
{
    /// <summary>
    /// Because this is a struct, a box passed by value is a separate copy, so calling Merge on that
    /// copy leaves the caller's box unchanged.
    /// </summary>
    public struct BoundingBox2
    {
        public Point2 LowerLeftCorner { get; set; }
        public Point2 UpperRightCorner { get; set; }

        /// <summary>
        /// The sizes are plain differences of the corners: corners (1,2) and (4,7) give SizeX 3 and
        /// SizeY 5, and a box built from a single point has size 0.
        /// </summary>
        public System.Int64 SizeX { get { return UpperRightCorner.X - LowerLeftCorner.X; } }
        public System.Int64 SizeY { get { return UpperRightCorner.Y - LowerLeftCorner.Y; } }

        public BoundingBox2(Point2 p)
            : this()
        {
            LowerLeftCorner = p;
            UpperRightCorner = p;
        }

        /// <summary>
        /// Takes the minimum and maximum on each axis, so the two points may be any pair of
        /// opposite corners: (5,1) and (2,4) give lower-left (2,1) and upper-right (5,4).
        /// </summary>
        public BoundingBox2(Point2 p1, Point2 p2)
            : this()
        {
            LowerLeftCorner = new Point2(System.Math.Min(p1.X, p2.X), System.Math.Min(p1.Y, p2.Y));
            UpperRightCorner = new Point2(System.Math.Max(p1.X, p2.X), System.Math.Max(p1.Y, p2.Y));
        }

        public BoundingBox2(BoundingBox2 box)
            : this()
        {
            LowerLeftCorner = box.LowerLeftCorner;
            UpperRightCorner = box.UpperRightCorner;
        }

        /// <summary>
        /// Scans the points once. The minimums start at Int64.MaxValue and the maximums at
        /// Int64.MinValue, so the first point replaces all four values.
        /// </summary>
        public BoundingBox2(IEnumerable<Point2> pointCollection)
            : this()
        {
            System.Int64 MinX = System.Int64.MaxValue;
            System.Int64 MinY = System.Int64.MaxValue;
            System.Int64 MaxX = System.Int64.MinValue;
            System.Int64 MaxY = System.Int64.MinValue;

            int count = 0;
            foreach (Point2 v in pointCollection)
            {
                if (v.X < MinX)
                {
                    MinX = v.X;
                }
                if (v.Y < MinY)
                {
                    MinY = v.Y;
                }
                if (v.X > MaxX)
                {
                    MaxX = v.X;
                }
                if (v.Y > MaxY)
                {
                    MaxY = v.Y;
                }
                count++;
            }

            // An empty collection would leave the inverted starting extremes in place, so it
            // yields a zero-size box at Point2.Origin instead.
            if (count > 0)
            {
                LowerLeftCorner = new Point2(MinX, MinY);
                UpperRightCorner = new Point2(MaxX, MaxY);
            }
            else
            {
                LowerLeftCorner = UpperRightCorner = Point2.Origin;
            }
        }


        /// <summary>
        /// Grows this box to cover both boxes, even when they are far apart: (0,0)-(1,1) merged
        /// with (5,5)-(6,6) gives (0,0)-(6,6).
        /// </summary>
        public void Merge(BoundingBox2 box)
        {
            Int64 minX = System.Math.Min(LowerLeftCorner.X, box.LowerLeftCorner.X);
            Int64 minY = System.Math.Min(LowerLeftCorner.Y, box.LowerLeftCorner.Y);
            Int64 maxX = System.Math.Max(UpperRightCorner.X, box.UpperRightCorner.X);
            Int64 maxY = System.Math.Max(UpperRightCorner.Y, box.UpperRightCorner.Y);

            this.LowerLeftCorner = new Point2(minX, minY);
            this.UpperRightCorner = new Point2(maxX, maxY);
        }

        public void Merge(Point2 p)
        {

            // A point already inside, border included, leaves the corners untouched; otherwise
            // each axis extends only as far as the point requires.
            if (!IsPointInside(p))
            {
                this.LowerLeftCorner = new Point2(System.Math.Min(LowerLeftCorner.X, p.X), System.Math.Min(LowerLeftCorner.Y, p.Y));
                this.UpperRightCorner = new Point2(System.Math.Max(UpperRightCorner.X, p.X), System.Math.Max(UpperRightCorner.Y, p.Y));
            }
        }


        /// <summary>
        /// The bounds are inclusive on all four sides, so a point lying on an edge or a corner
        /// counts as inside.
        /// </summary>
        public bool IsPointInside(Point2 p)
        {
            if (p.X >= LowerLeftCorner.X)
            {
                if (p.Y >= LowerLeftCorner.Y)
                {
                    if (p.X <= UpperRightCorner.X)
                    {
                        if (p.Y <= UpperRightCorner.Y)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Separating-axis test: the boxes are disjoint only when one lies strictly beyond the
        /// other on X or on Y, so boxes that share just an edge or a corner count as overlapping.
        /// </summary>
        public bool IsOverlapping(BoundingBox2 box)
        {
            if (LowerLeftCorner.X > box.UpperRightCorner.X)
            {
                return false;
            }
            if (UpperRightCorner.X < box.LowerLeftCorner.X)
            {
                return false;
            }
            if (LowerLeftCorner.Y > box.UpperRightCorner.Y)
            {
                return false;
            }
            if (UpperRightCorner.Y < box.LowerLeftCorner.Y)
            {
                return false;
            }

            return true;
        }
    }
}
