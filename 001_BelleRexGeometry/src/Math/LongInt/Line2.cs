/*
 * Holds a segment between two points with long coordinates and keeps a BoundingBox rebuilt from
 * both ends whenever an end changes through P0 or P1.
 */
using System;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Math.LongInt
{
    public class Line2
    {
        /// <summary>
        /// Direct writes to these fields, as in the constructor and Reverse, do not refresh
        /// BoundingBox by themselves.
        /// </summary>
        Point2 p0, p1;

        public Point2 P0
        {
            get { return p0; }
            // Assigning an equal point skips the rebuild.
            set { if (p0 != value) { p0 = value; UpdateBoundingBox(); } }
        }

        public Point2 P1
        {
            get { return p1; }
            set { if (p1 != value) { p1 = value; UpdateBoundingBox(); } }
        }

        public BoundingBox2 BoundingBox { get; set; }

        public Line2(Point2 p0, Point2 p1)
        {
            this.p0 = p0;
            this.p1 = p1;

            // The constructor sets the fields directly, so this call creates the first
            // BoundingBox.
            UpdateBoundingBox();
        }

        public bool Degenerate()
        {
            return p0 == p1;
        }

        public double LengthSq()
        {
            double dist = (p1 - p0).LengthSq();
            return dist;
        }

        public Vector2 Direction()
        {
            return p1 - p0;
        }

        public void Reverse()
        {
            Point2 temp = p0;
            p0 = p1;
            p1 = temp;
        }
        /// <summary>
        /// Each coordinate is rounded with Math.Round's default to-even rule: from (0,0) to (3,1)
        /// at t = 0.5 gives (1.5, 0.5), stored as (2, 0).
        /// </summary>
        public Point2 Interpolate(double t)
        {
            var x = (long)System.Math.Round(p0.X + t * (p1.X - p0.X));
            var y = (long)System.Math.Round(p0.Y + t * (p1.Y - p0.Y));
            return new Point2(x, y);
        }

        public void UpdateBoundingBox()
        {
            BoundingBox = new BoundingBox2(p0, p1);
        }
    }
}
