/*
 * Keeps an axis-aligned box as two corner points, one holding the minimum and one the maximum
 * coordinate on each axis, and offers ways to build, grow, shrink, merge, test and transform it.
 * The constructors and Set(IEnumerable) either fill both corners from per-axis minima and maxima
 * or set both corners to Point3d.Undefined. Most other methods first call IsUndefined and return
 * early or return false, so an undefined box stays undefined. Transform passes the eight corners
 * through the matrix and rebuilds the box with Set(IEnumerable). Being a struct, the box is copied
 * on assignment, so a mutating method changes only the copy it is called on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BelleRex.Geometry;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry
{    
    /// <remarks>BoundingBox does not support multi-threading.</remarks>
    [Serializable]
    public struct BoundingBox3d
    {
        /// <summary>
        /// Holds the per-axis minimum; the property setters assign without checking that it stays
        /// at or below upperRightCorner.
        /// </summary>
        private BelleRex.Geometry.Math.Point3d  lowerLeftCorner;
        private BelleRex.Geometry.Math.Point3d  upperRightCorner;

        #region Constants
        /// <summary>
        /// Both corners hold Point3d.Undefined, the same value the constructors and Set use to mark
        /// an empty result.
        /// </summary>
        public static BoundingBox3d Undefined = new BoundingBox3d(BelleRex.Geometry.Math.Point3d.Undefined);
        #endregion Constants

        #region Enums
        /// <summary>
        /// The Min codes are all zero, so they add nothing when OR-ed and only the Max bits choose
        /// a corner. For example, MaxX|MaxZ = 5 selects the corner with maximum X, minimum Y and
        /// maximum Z. These bit values match the tests in GetCorner(int), so an int from 0 to 7 and
        /// a code name the same corner.
        /// </summary>
        [Flags]
        public enum BoxCornerCodes : int
        {
            MinX = 0,
            MinY = 0,
            MinZ = 0,
            MaxX = 1,
            MaxY = 2,
            MaxZ = 4,
        };
        #endregion Enums        

        #region Properties
        /// <summary>
        /// A point is established for the small corner of the box
        /// </summary>
        public BelleRex.Geometry.Math.Point3d LowerLeftCorner { get { return lowerLeftCorner; } set { lowerLeftCorner = value; } }
        /// <summary>
        /// A point is established for the large corner of the box
        /// </summary>
        public BelleRex.Geometry.Math.Point3d UpperRightCorner { get { return upperRightCorner; } set { upperRightCorner = value; } }
        /// <summary>
        /// Gets the center point
        /// </summary>
        public BelleRex.Geometry.Math.Point3d CenterPoint { get { return lowerLeftCorner.MidPoint(upperRightCorner); } }
        /// <summary>
        /// Each size is a difference of corner coordinates: corners (1,2,3) and (4,6,3) give sizes
        /// 3, 4 and 0, and a box built from one point has all sizes zero.
        /// </summary>
        public double SizeX { get { return upperRightCorner.X - lowerLeftCorner.X; } }
        public double SizeY { get { return upperRightCorner.Y - lowerLeftCorner.Y; } }
        public double SizeZ { get { return upperRightCorner.Z - lowerLeftCorner.Z; } }                
        #endregion Properties

        #region Construction
        /// <summary>
        /// Builds a zero-size box on p without checking p, so passing Point3d.Undefined yields an
        /// undefined box; the Undefined field is built this way.
        /// </summary>
        public BoundingBox3d(BelleRex.Geometry.Math.Point3d p)
        {
            lowerLeftCorner = p;
            upperRightCorner = p;
        }

        /// <summary>
        /// Creates the smallest possible box surrounding the 2 given points.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public BoundingBox3d(BelleRex.Geometry.Math.Point3d p1, BelleRex.Geometry.Math.Point3d p2)
        {
            // If either point is undefined, the whole box becomes undefined rather than a box
            // around the defined point.
            if (p1.IsUndefined() || p2.IsUndefined())
            {
                lowerLeftCorner = upperRightCorner = BelleRex.Geometry.Math.Point3d.Undefined;
                return;
            }

            // Create the smallest BoundingBox possible
            lowerLeftCorner = new BelleRex.Geometry.Math.Point3d(System.Math.Min(p1.X, p2.X), System.Math.Min(p1.Y, p2.Y), System.Math.Min(p1.Z, p2.Z));
            // Each axis is sorted separately, so the points need not be given as lower and upper
            // corners: p1 (5,0,2) and p2 (1,3,2) give lower (1,0,2) and upper (5,3,2).
            upperRightCorner = new BelleRex.Geometry.Math.Point3d(System.Math.Max(p1.X, p2.X), System.Math.Max(p1.Y, p2.Y), System.Math.Max(p1.Z, p2.Z));
        }

        /// <summary>
        /// Copies both corners; an undefined source gives corners set explicitly to
        /// Point3d.Undefined.
        /// </summary>
        public BoundingBox3d(BoundingBox3d box)
        {
            if (box.IsUndefined())
            {
                lowerLeftCorner = upperRightCorner = BelleRex.Geometry.Math.Point3d.Undefined;
                return;
            }

            // Create the smallest BoundingBox possible
            lowerLeftCorner = box.lowerLeftCorner;
            upperRightCorner = box.upperRightCorner;
        }

        /// <summary>
        /// Scans the points once, skipping undefined ones, and keeps a running minimum and maximum
        /// per axis. Starting from Double.MaxValue and Double.MinValue means the first defined
        /// point replaces all six values. count shows whether any point was used, so an empty
        /// sequence or one with only undefined points gives an undefined box. A null collection
        /// throws at the foreach.
        /// </summary>
        public BoundingBox3d(IEnumerable<BelleRex.Geometry.Math.Point3d> pointCollection)
        {
            // Maintain a local list (as opposed to member variables) for calculation, to maintain thread safety
            double xmin = Double.MaxValue, ymin = Double.MaxValue, zmin = Double.MaxValue;
            double xmax = Double.MinValue, ymax = Double.MinValue, zmax = Double.MinValue;            
            int count = 0;

            foreach (BelleRex.Geometry.Math.Point3d p in pointCollection)
            {
                if (!p.IsUndefined())
                {
                    if (p.X < xmin) xmin = p.X;
                    if (p.Y < ymin) ymin = p.Y;
                    if (p.Z < zmin) zmin = p.Z;
                    if (p.X > xmax) xmax = p.X;
                    if (p.Y > ymax) ymax = p.Y;
                    if (p.Z > zmax) zmax = p.Z;
                    count++;
                }
            }

            if (count > 0)
            {
                lowerLeftCorner = new BelleRex.Geometry.Math.Point3d(xmin, ymin, zmin);
                upperRightCorner = new BelleRex.Geometry.Math.Point3d(xmax, ymax, zmax);
            }
            else
            {
                lowerLeftCorner = upperRightCorner = BelleRex.Geometry.Math.Point3d.Undefined;
            }
        }

        /// <summary>
        /// Builds the axis-aligned cube that encloses the sphere, reaching one radius from the
        /// center along each axis: center (0,0,0) with radius 2 gives (-2,-2,-2) to (2,2,2).
        /// </summary>
        public BoundingBox3d(BoundingSphere sphere)
        {
            if (sphere.IsUndefined())
            {
                lowerLeftCorner = upperRightCorner = BelleRex.Geometry.Math.Point3d.Undefined;
                return;
            }

            // Create a rectangle at the center point of the sphere with size upto the boundaries of the sphere.
            lowerLeftCorner = sphere.CenterPoint + sphere.Radius * new Vector3d(-1, -1, -1);
            upperRightCorner = sphere.CenterPoint + sphere.Radius * new Vector3d(1, 1, 1);
        }
        #endregion Construction

        #region Methods

        #region GetSet
        /// <summary>
        /// Most methods call this before reading the corners. It returns true when the lower corner
        /// reports NaN or the upper corner reports undefined.
        /// </summary>
        public bool IsUndefined()
        {
            bool isundef = lowerLeftCorner.IsNan() || upperRightCorner.IsUndefined();
            return isundef;
        }

        /// <summary>
        /// Applies the same test as IsUndefined, so both methods return the same answer.
        /// </summary>
        public bool IsNan()
        {
            bool isnan = lowerLeftCorner.IsNan() || upperRightCorner.IsUndefined();
            return isnan;
        }

        /// <summary>
        /// Works like the collection constructor but replaces the current corners, so the previous
        /// extent is discarded rather than merged. Transform relies on this to rebuild the box from
        /// its moved corners.
        /// </summary>
        public void Set(IEnumerable<BelleRex.Geometry.Math.Point3d> pointCollection)
        {
            // Maintain a local list (as opposed to member variables) for calculation, to maintain thread safety
            double xmin = Double.MaxValue, ymin = Double.MaxValue, zmin = Double.MaxValue;
            double xmax = Double.MinValue, ymax = Double.MinValue, zmax = Double.MinValue;

            int count = 0;

            foreach (BelleRex.Geometry.Math.Point3d p in pointCollection)
            {
                if (!p.IsUndefined())
                {
                    if (p.X < xmin) xmin = p.X;
                    if (p.Y < ymin) ymin = p.Y;
                    if (p.Z < zmin) zmin = p.Z;
                    if (p.X > xmax) xmax = p.X;
                    if (p.Y > ymax) ymax = p.Y;
                    if (p.Z > zmax) zmax = p.Z;
                    count++;
                }
            }

            if (count > 0)
            {
                lowerLeftCorner = new BelleRex.Geometry.Math.Point3d(xmin, ymin, zmin);
                upperRightCorner = new BelleRex.Geometry.Math.Point3d(xmax, ymax, zmax);
            }
            else
            {
                lowerLeftCorner = upperRightCorner = BelleRex.Geometry.Math.Point3d.Undefined;
            }
        }

        /// <summary>
        /// Collapses the box onto the single point p.
        /// </summary>
        public void Set(BelleRex.Geometry.Math.Point3d p)
        {
            // Like the one-point constructor, this does not check p, so Set(Point3d.Undefined)
            // makes the box undefined.
            lowerLeftCorner = p;
            upperRightCorner = p;
        }

        /// <summary>
        /// Bit 0 picks maximum X, bit 1 maximum Y and bit 2 maximum Z; the chosen sizes form an
        /// offset that is then added to the lower corner. For box (1,2,3)-(4,6,9), i = 3 gives
        /// offset (3,4,0) and corner (4,6,3). Only the low three bits are read, so i = 8 returns
        /// the same corner as 0.
        /// </summary>
        public BelleRex.Geometry.Math.Point3d GetCorner(int i)
        {
            BelleRex.Geometry.Math.Point3d p = new BelleRex.Geometry.Math.Point3d(((i & 1) == 1 ? this.SizeX : 0), ((i & 2) == 2 ? this.SizeY : 0), ((i & 4) == 4 ? this.SizeZ : 0));
            BelleRex.Geometry.Math.Vector3d v = new Vector3d(lowerLeftCorner);
            BelleRex.Geometry.Math.Point3d cornerPoint = p + v;
            return cornerPoint;
        }

        /// <summary>
        /// Since the Min codes are zero, MinX|MinY|MinZ returns the lower corner, and
        /// MaxX|MaxY|MaxZ returns the upper corner.
        /// </summary>
        public BelleRex.Geometry.Math.Point3d GetCorner(BoundingBox3d.BoxCornerCodes code)
        {
            BelleRex.Geometry.Math.Point3d p = new BelleRex.Geometry.Math.Point3d(((code & BoxCornerCodes.MaxX) == BoxCornerCodes.MaxX ? this.SizeX : 0), ((code & BoxCornerCodes.MaxY) == BoxCornerCodes.MaxY ? this.SizeY : 0), ((code & BoxCornerCodes.MaxZ) == BoxCornerCodes.MaxZ ? this.SizeZ : 0));
            BelleRex.Geometry.Math.Vector3d v = new Vector3d(lowerLeftCorner);
            BelleRex.Geometry.Math.Point3d cornerPoint = p + v;
            return cornerPoint;
        }

        /// <summary>
        /// Increases the size of the bounding box by the specified amount in all directions.
        /// </summary>
        /// <param name="amount"></param>
        public void Grow(double amount)
        {
            // An undefined box or a NaN amount leaves the box unchanged. Otherwise both corners
            // move outward by amount on every axis, so (0,0,0)-(10,10,10) grown by 1 becomes
            // (-1,-1,-1)-(11,11,11). A negative amount moves the corners inward with no limit,
            // unlike Shrink.
            if (this.IsUndefined() || Double.IsNaN(amount))
            {
                return;
            }
            BelleRex.Geometry.Math.Vector3d v = new Vector3d(amount, amount, amount);
            lowerLeftCorner -= v;
            upperRightCorner += v;
        }

        public void GrowXY(double amount)
        {
            if (this.IsUndefined() || Double.IsNaN(amount))
            {
                return;
            }
            // Z is left untouched because the offset has zero Z.
            BelleRex.Geometry.Math.Vector3d v = new Vector3d(amount, amount, 0);
            lowerLeftCorner -= v;
            upperRightCorner += v;
        }

        /// <summary>
        /// Decreases the size of the box by the amount on all sides.
        /// </summary>
        /// <param name="amount"></param>
        public void Shrink(double amount)
        {
            if (this.IsUndefined() || Double.IsNaN(amount))
            {
                return;
            }
            double sizeX = (upperRightCorner.X - lowerLeftCorner.X);
            double sizeY = (upperRightCorner.Y - lowerLeftCorner.Y);
            double sizeZ = (upperRightCorner.Z - lowerLeftCorner.Z);
            // The amount is capped at half the smallest size, so the corners can meet but never
            // cross. With sizes 10, 4 and 8 and amount 3, the Y test caps the amount to 2, giving
            // sizes 6, 0 and 4. A negative amount passes every cap and grows the box.
            if (amount > (sizeX / 2))
            {
                amount = sizeX / 2;
            }
            if (amount > (sizeY / 2))
            {
                amount = sizeY / 2;
            }
            if (amount > (sizeZ / 2))
            {
                amount = sizeZ / 2;
            }
            BelleRex.Geometry.Math.Vector3d v = new Vector3d(amount, amount, amount);
            lowerLeftCorner += v;
            upperRightCorner -= v;
        }

        public void ShrinkXY(double amount)
        {
            if (this.IsUndefined() || Double.IsNaN(amount))
            {
                return;
            }
            double sizeX = (upperRightCorner.X - lowerLeftCorner.X);
            double sizeY = (upperRightCorner.Y - lowerLeftCorner.Y);            
            // Only the X and Y sizes cap the amount, and Z is not changed.
            if (amount > (sizeX / 2))
            {
                amount = sizeX / 2;
            }
            if (amount > (sizeY / 2))
            {
                amount = sizeY / 2;
            }            
            BelleRex.Geometry.Math.Vector3d v = new Vector3d(amount, amount, 0);
            lowerLeftCorner += v;
            upperRightCorner -= v;
        }

        /// <summary>
        /// Returns unchanged if either box is undefined, so an undefined box never becomes defined
        /// by merging. A box that accumulates others must therefore start from a defined value. For
        /// example, (0,0,0)-(1,1,1) merged with (2,-1,0)-(3,0,5) gives (0,-1,0)-(3,1,5).
        /// </summary>
        public void Merge(BoundingBox3d box)
        {
            // If invalid or degenerate, do nothing
            if (this.IsUndefined() || box.IsUndefined())
            {
                return;
            }

            double left = System.Math.Min(lowerLeftCorner.X, box.LowerLeftCorner.X),
                 bottom = System.Math.Min(lowerLeftCorner.Y, box.LowerLeftCorner.Y),
                 back = System.Math.Min(lowerLeftCorner.Z, box.LowerLeftCorner.Z),
                 right = System.Math.Max(upperRightCorner.X, box.UpperRightCorner.X),
                 top = System.Math.Max(upperRightCorner.Y, box.UpperRightCorner.Y),
                 front = System.Math.Max(upperRightCorner.Z, box.UpperRightCorner.Z);

            lowerLeftCorner = new BelleRex.Geometry.Math.Point3d(left, bottom, back);
            upperRightCorner = new BelleRex.Geometry.Math.Point3d(right, top, front);
        }

        public void Merge(BoundingSphere sphere)
        {
            // An undefined sphere converts to an undefined box, which the check below turns into
            // no change.
            BoundingBox3d box = new BoundingBox3d(sphere);
            
            // If invalid or degenerate, do nothing
            if (this.IsUndefined() || box.IsUndefined())
            {
                return;
            }

            this.Merge(box);
        }
       
        public void Merge(BelleRex.Geometry.Math.Point3d p)
        {
            // If invalid or degenerate, do nothing
            if (this.IsUndefined() || p.IsUndefined())
            {
                return;
            }

            // If point is inside, do nothing
            if (IsPointInside(p))
            {
                return;
            }

            lowerLeftCorner = new BelleRex.Geometry.Math.Point3d(System.Math.Min(lowerLeftCorner.X, p.X), System.Math.Min(lowerLeftCorner.Y, p.Y), System.Math.Min(lowerLeftCorner.Z, p.Z));
            upperRightCorner = new BelleRex.Geometry.Math.Point3d(System.Math.Max(upperRightCorner.X, p.X), System.Math.Max(upperRightCorner.Y, p.Y), System.Math.Max(upperRightCorner.Z, p.Z));
        }

        /// <summary>
        /// The early exit tests only X and Y, but the rebuild uses all three axes. For box
        /// (0,0,0)-(1,1,1), point (0.5,0.5,5) leaves the box unchanged, while point (2,0.5,5) makes
        /// the upper corner (2,1,5).
        /// </summary>
        public void MergeXY(BelleRex.Geometry.Math.Point3d p)
        {
            // If invalid or degenerate, do nothing
            if (this.IsUndefined() || p.IsUndefined())
            {
                return;
            }

            // If point is inside, do nothing
            if (IsPointInsideXY(p))
            {
                return;
            }

            lowerLeftCorner = new BelleRex.Geometry.Math.Point3d(System.Math.Min(lowerLeftCorner.X, p.X), System.Math.Min(lowerLeftCorner.Y, p.Y), System.Math.Min(lowerLeftCorner.Z, p.Z));
            upperRightCorner = new BelleRex.Geometry.Math.Point3d(System.Math.Max(upperRightCorner.X, p.X), System.Math.Max(upperRightCorner.Y, p.Y), System.Math.Max(upperRightCorner.Z, p.Z));
        }

        /// <summary>
        /// Bounds are inclusive, so a point on a face, edge or corner counts as inside.
        /// </summary>
        public bool IsPointInside(BelleRex.Geometry.Math.Point3d p)
        {
            // If either the box or point is invalid or undefined, return false.
            if (IsUndefined() || p.IsUndefined())
            {
                return false;
            }

            if ((p.X >= lowerLeftCorner.X) && (p.Y >= lowerLeftCorner.Y) && (p.Z >= lowerLeftCorner.Z) &&
                (p.X <= upperRightCorner.X) && (p.Y <= upperRightCorner.Y) && (p.Z <= upperRightCorner.Z))
            {
                return true;
            }

            return false;
        }

        public bool IsPointInsideXY(BelleRex.Geometry.Math.Point3d p)
        {
            // If either the box or point is invalid or undefined, return false.
            if (IsUndefined() || p.IsUndefined())
            {
                return false;
            }

            if ((p.X >= lowerLeftCorner.X) && (p.Y >= lowerLeftCorner.Y) && 
                (p.X <= upperRightCorner.X) && (p.Y <= upperRightCorner.Y))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Two boxes overlap unless, on some axis, one lies wholly beyond the other. Because the
        /// comparisons are strict, boxes that only touch still overlap: X ranges 0..1 and 1..2
        /// overlap.
        /// </summary>
        public bool IsOverlapping(BoundingBox3d box)
        {
            // If invalid or degenerate, return false
            if (this.IsUndefined() || box.IsUndefined())
            {
                return false;
            }

            bool overlaps = true;
            if ((lowerLeftCorner.X > box.upperRightCorner.X) || (upperRightCorner.X < box.lowerLeftCorner.X) ||
                (lowerLeftCorner.Y > box.upperRightCorner.Y) || (upperRightCorner.Y < box.lowerLeftCorner.Y) ||
                (lowerLeftCorner.Z > box.upperRightCorner.Z) || (upperRightCorner.Z < box.lowerLeftCorner.Z))
            {
                overlaps = false;
            }

            return overlaps;
        }

        /// <summary>
        /// Same test as IsOverlapping, with Z ignored.
        /// </summary>
        public bool IsOverlappingXY(BoundingBox3d box)
        {
            // If invalid or degenerate, return false
            if (this.IsUndefined() || box.IsUndefined())
            {
                return false;
            }

            bool overlaps = true;
            if ((lowerLeftCorner.X > box.upperRightCorner.X) || (upperRightCorner.X < box.lowerLeftCorner.X) ||
                (lowerLeftCorner.Y > box.upperRightCorner.Y) || (upperRightCorner.Y < box.lowerLeftCorner.Y))
            {
                overlaps = false;
            }

            return overlaps;
        }

        /// <summary>
        /// Because both boxes are axis-aligned, having both of the other box's corners inside in XY
        /// places its whole XY footprint inside; Z is not compared.
        /// </summary>
        public bool IsBoxInsideXY(BoundingBox3d box)
        {
            // If either the box or point is invalid or undefined, return false.
            if (IsUndefined() || box.IsUndefined())
            {
                return false;
            }

            if (IsPointInsideXY(box.lowerLeftCorner) && IsPointInsideXY(box.upperRightCorner))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every one of the eight corners is transformed, because after a rotation any corner may
        /// become an extreme. The rebuilt axis-aligned box can be larger than the moved solid: a
        /// unit cube turned 45 degrees about Z spans about 1.414 in X.
        /// </summary>
        public void Transform(BelleRex.Geometry.Math.Matrix3d m)
        {
            if (this.IsUndefined())
            {
                return;
            }

            // The order of the corner list does not matter, because Set keeps only the per-axis
            // minima and maxima.
            Double left = lowerLeftCorner.X, bottom = lowerLeftCorner.Y, back = lowerLeftCorner.Z;
            Double right = upperRightCorner.X, top = upperRightCorner.Y, front = upperRightCorner.Z;
            BelleRex.Geometry.Math.Point3d[] points = new BelleRex.Geometry.Math.Point3d[]{ new BelleRex.Geometry.Math.Point3d(left, bottom, back),
                                                new BelleRex.Geometry.Math.Point3d(left, top, back),
                                                new BelleRex.Geometry.Math.Point3d(right, top, back),
                                                new BelleRex.Geometry.Math.Point3d(right, bottom, back),
                                                new BelleRex.Geometry.Math.Point3d(left, bottom, front),
                                                new BelleRex.Geometry.Math.Point3d(left, top, front),
                                                new BelleRex.Geometry.Math.Point3d(right, top, front),
                                                new BelleRex.Geometry.Math.Point3d(right, bottom, front)
                                                };
            for (int i = 0; i < points.GetLength(0); i++)
            {
                points[i] = m * points[i];
            }
            // Set skips undefined transformed points, and if none remain defined the box becomes
            // undefined.
            Set(points);
        }

        #endregion GetSet
        #endregion Methods
    }
}
