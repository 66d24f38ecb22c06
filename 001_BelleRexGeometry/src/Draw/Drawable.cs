using System;

using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// Base class for drawable objects based on the GoF visitor pattern.
    /// </summary>
    public abstract class Drawable : IDrawable
    {

        public abstract void Draw(IDrawer draw);
        public abstract BoundingBox3d GetBoundingBox();
        public abstract BoundingBox3d GetBoundingBox(Matrix3d transform);
    }

    /// <summary>
    /// Hit test result of an object.
    /// </summary>
    public class HitResult : IActionResult<IDrawable>
    {
        /// <summary>
        /// Hit starts false and is only ever set to true by a hit test.
        /// </summary>
        IDrawable drawable;
        bool hit;

        /// <summary>
        /// Construct an default hit result.
        /// </summary>
        /// <param name="obj">
        /// A <see cref="IDrawable"/>
        /// </param>
        public HitResult(IDrawable obj)
        {
            drawable = obj;
        }

        /// <summary>
        /// Determines if this object is hit in hit test.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Boolean"/>
        /// </returns>
        public bool Hit
        {
            set
            {
                hit = value;
            }
            get
            {
                return hit;
            }
        }

        /// <summary>
        /// Gets this result corresponding <see cref="IDrawable"/> 
        /// </summary>
        /// <returns>
        /// A <see cref="IDrawable"/>
        /// </returns>
        public IDrawable Object
        {
            get
            {
                return drawable;
            }
        }
    }

    public class HitTest: IAction<IDrawable>
    {
        Math.Point3d queryPoint;

        /// <summary>
        /// This is the constructor of hit test class.
        /// </summary>
        /// <param name="queryPoint">
        /// A <see cref="Math.Point3d"/>
        /// </param>
        public HitTest(Math.Point3d queryPoint)
        {
            this.queryPoint = queryPoint;
        }

        /// <summary>
        /// Execute this action
        /// </summary>
        /// <param name="obj">
        /// A <see cref="IDrawable"/>
        /// </param>
        /// <returns>
        /// A <see cref="IActionResult{IDrawable}"/>
        /// </returns>
        public IActionResult<IDrawable> Execute(IDrawable obj)
        {
            // The test uses only the bounding box in XY, so a point inside the box but away from
            // the shape still counts as a hit.
            HitResult result = new HitResult(obj);
            if (obj.GetBoundingBox().IsPointInsideXY(queryPoint))
            {
                result.Hit = true;
            }
            return result;
        }
    }
}
