using System;
using BelleRex.Geometry.Math.Rational;
using Microsoft.FSharp.Math;

namespace BelleRex.Geometry.Operation.Boolean
{
    /// <summary>
    /// Classifies how two segments meet, using exact BigNum arithmetic for every decision and
    /// rounding only for the reported point.
    /// </summary>
    public class LineIntersect2
    {
        public enum Codes
        {
            None,
            //\brief Lines intersect transversally when their intersection is not a line segment
            Transversal,
            //\brief Coincidental intersection when the lines overlap at more than one point
            Coincidental,
            //\brief Connection occurs when only a line end point intersects at A POSITVE lenght segment
            EndPoint
        }

        public Point2? IntersectPoint { get; set; }

        public Line2 IntersectLine { get; set; }

        public Line2 Line1 { get; set; }

        public Line2 Line2 { get; set; }

        public LineIntersect2(Line2 line1, Line2 line2)
        {
            Line1 = line1;
            Line2 = line2;
        }

        /// <summary>
        /// With treatLinesAsInfiniteRays set, the bounding box test is skipped and any non-parallel
        /// pair is reported as Transversal.
        /// </summary>
        public Codes Intersect(bool treatLinesAsInfiniteRays)
        {
            //Check if lines share at least one common point
            Codes result = Codes.None;

            if (Line1 == null || Line2 == null)
                return Codes.None;

            if (!treatLinesAsInfiniteRays)
            {
                //Try to test for intersection using a bounding box overlap
                if (!Line1.BoundingBox.IsOverlapping(Line2.BoundingBox))
                {
                    //Line bounding boxes do not overlap so lines do not intersect
                    return Codes.None;
                }
            }

            Point2 p0 = Line1.P0;
            Point2 p1 = Line1.P1;
            Point2 q0 = Line2.P0;
            Point2 q1 = Line2.P1;

            // Twice the signed cross product of the two directions; zero means parallel or
            // collinear.
            BigNum denominatorRat = p0.X * (q1.Y - q0.Y) + p1.X * (q0.Y - q1.Y) + q1.X * (p1.Y - p0.Y) + q0.X * (p0.Y - p1.Y);

            //Check if lines are collinear
            if (denominatorRat == BigNum.Zero)
            {
                Line2 coincidingLine = null;
                Codes pir = ParallelIntersection(Line1, Line2, ref coincidingLine);

                if (pir == Codes.Coincidental)
                {
                    IntersectLine = coincidingLine;

                    //When only treating line segments we shoud specify the 
                    //starting point of the coincidental line so when the search code discards both 
                    //line segments, checking for a point overlaping the one line and not the other 
                    //will not return positive. We overwrite the interesct point since coincidental
                    //overlap is more critical
                    if(coincidingLine.Degenerate() && !treatLinesAsInfiniteRays)
                        IntersectPoint = coincidingLine.P0;
                }

                return pir;
            }

            // Numerator of the parameter along Line1; equal to zero or to the denominator means
            // the crossing lies at P0 or P1 of Line1.
            BigNum le = p0.X * (q1.Y - q0.Y) + q0.X * (p0.Y - q1.Y) + q1.X * (q0.Y - p0.Y);

            //Check for eendpoint intersections to throw away error prone points
            if (le == BigNum.Zero || le == denominatorRat)
            {
                if (!treatLinesAsInfiniteRays)
                {
                    result = Codes.EndPoint;
                } 
            }

            //If not, proceed to intersection

            BigNum ta = le / denominatorRat;

            // Numerator of the parameter along Line2; the same zero-or-denominator test marks an
            // end of Line2.
            BigNum topNTb = -(p0.X * (q0.Y - p1.Y) + p1.X * (p0.Y - q0.Y) + q0.X * (p1.Y - p0.Y));

            //Check for eendpoint intersections to throw away error prone points
            if (topNTb == BigNum.Zero || topNTb == denominatorRat)
            {
                if (!treatLinesAsInfiniteRays)
                {
                    result = Codes.EndPoint;
                }
            }

            BigNum tb = topNTb / denominatorRat;

            // Later assignments overwrite the EndPoint set above, so the final range test alone
            // decides the code when segments are bounded.
            if (treatLinesAsInfiniteRays)
            {
                result = Codes.Transversal;
            }
            else
            {
                // Strictly inside both open ranges is a proper crossing; any parameter outside [0,
                // 1] means no contact; what remains touches an end.
                if (ta > BigNum.Zero && ta < BigNum.One &&
                    tb > BigNum.Zero && tb < BigNum.One)
                {
                    //Line1 meets Line2 at transversal
                    result = Codes.Transversal;
                }
                else if (ta < BigNum.Zero || ta > BigNum.One ||
                         tb < BigNum.Zero || tb > BigNum.One)
                {
                    //Line1 does not meet Line2 at all
                    result = Codes.None;
                }
                else
                {
                    //Line1 meets Line2 at their end points
                    result = Codes.EndPoint;
                }
            }

            // Set even when the result is None; with ta of 1/3 on (0,0)-(3,3) this yields (1,1).
            IntersectPoint = Line1.Interpolate(ta);

            return result;
        }

        /// <summary>
        /// Warning!! This will not detect a middle of one line intersecting an end point 
        /// of another line
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static Codes ParallelIntersection(Line2 line1, Line2 line2, ref Line2 coincidingLine)
        {
            coincidingLine = null;

            // With parallel lines, one collinear point is enough to put both on the same line.
            if (!Predicates.Collinear(line1.P0, line1.P1, line2.P0))
                return Codes.None;
            
            //Line1 encloses Line2 entirely
            if (Predicates.Between(line1.P0, line1.P1, line2.P0) &&
                Predicates.Between(line1.P0, line1.P1, line2.P1))
            {
                coincidingLine = new Line2(line2.P0, line2.P1);
                return Codes.Coincidental;
            }

            //Line2 encloses Line1 entirely
            if (Predicates.Between(line2.P0, line2.P1, line1.P0) &&
                Predicates.Between(line2.P0, line2.P1, line1.P1))
            {
                coincidingLine = new Line2(line1.P0, line1.P1);
                return Codes.Coincidental;
            }

            //Overlap in corner
            //Line1 starts inside Line2 and ends outside
            if (Predicates.Between(line1.P0, line1.P1, line2.P0) &&
                Predicates.Between(line2.P0, line2.P1, line1.P1))
            {
                // Each corner case builds the shared span from the end of one line that falls
                // inside the other.
                coincidingLine = new Line2(line2.P0, line1.P1);
                return Codes.Coincidental;
            }

            //Line2 starts inside Line1 and ends outside
            if (Predicates.Between(line1.P0, line1.P1, line2.P0) &&
                Predicates.Between(line2.P0, line2.P1, line1.P0))
            {
                coincidingLine = new Line2(line2.P0, line1.P0);
                return Codes.Coincidental;
            }

            if (Predicates.Between(line1.P0, line1.P1, line2.P1) &&
                Predicates.Between(line2.P0, line2.P1, line1.P1))
            {
                coincidingLine = new Line2(line2.P1, line1.P1);
                return Codes.Coincidental;
            }

            if (Predicates.Between(line1.P0, line1.P1, line2.P1) &&
                Predicates.Between(line2.P0, line2.P1, line1.P0))
            {
                coincidingLine = new Line2(line2.P1, line1.P0);
                return Codes.Coincidental;
            }


            return Codes.None;
        }
    }
}
