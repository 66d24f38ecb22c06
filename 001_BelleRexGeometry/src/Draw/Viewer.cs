/*
 * Keeps the drawables of a scene together with one world bounding box and a camera. AddDrawable
 * grows the box by merging each new item's box. Items changed or removed through DrawableList
 * leave the box stale until RecalculateWorldBoundingBox rebuilds it. ZoomAll fits the camera to
 * that box, and PerformActionOnDrawable runs an action on each item in list order.
 */
using System;
using System.Collections.Generic;

using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// Store all the drawable objects in the world.
    /// </summary>
    public class Viewer
    {
        /// <summary>
        /// This list is returned directly by DrawableList, so edits made there skip the box update.
        /// </summary>
        private List<IDrawable> drawableList;
        /// <summary>
        /// An empty viewer holds a degenerate box at the origin.
        /// </summary>
        private BoundingBox3d worldBoundingBox;
        private Camera camera;
        private Math.Matrix2d modelViewMatrix;

        public BoundingBox3d WorldBoundingBox
        {
            get
            {
                return worldBoundingBox;
            }
            set
            {
                worldBoundingBox = value;
            }
        }

        public List<IDrawable> DrawableList
        {
            get
            {
                return drawableList;
            }
        }
        
        public Camera Camera
        {
            get
            {
                return camera;
            }
            set
            {
                camera = value;
            }
        }
       
        public Viewer()
        {
            drawableList = new List<IDrawable>();
            camera = new Camera();
            worldBoundingBox = new BoundingBox3d(Point3d.Origin);
            modelViewMatrix = new Math.Matrix2d();
        }

        /// <summary>
        /// Add a drawable object and also merge its bounding box to viewer's bounding box.
        /// </summary>
        /// <param name="item">
        /// A <see cref="IDrawable"/>
        /// </param>
        public void AddDrawable(IDrawable item)
        {
            if (item == null)
                return;
            // The first item replaces the origin box rather than merging into it, so the origin is
            // not forced into the world bounds.
            if (drawableList.Count == 0)
            {
                worldBoundingBox = item.GetBoundingBox();
            }
            else
                worldBoundingBox.Merge(item.GetBoundingBox());
            drawableList.Add(item);
        }

        public void RecalculateWorldBoundingBox()
        {
            if (drawableList.Count > 0)
            {
                // The rebuild starts from the first item's box for the same reason, and it falls
                // back to the origin box only when the list is empty.
                worldBoundingBox = drawableList[0].GetBoundingBox();
                for (int i = 1; i < drawableList.Count; i++)
                {
                    worldBoundingBox.Merge(drawableList[i].GetBoundingBox());
                }
            }
            else
                worldBoundingBox = new BoundingBox3d(Point3d.Origin);
        }

        public void PerformActionOnDrawable(IAction<IDrawable> action)
        {
            foreach (IDrawable d in drawableList)
            {
                // Each returned result is discarded, so an action must keep its own outcome to be
                // useful here.
                action.Execute(d);
            }
        }

        /// <summary>
        /// Fits the whole world box into the viewport and centres the camera on it. Example: with
        /// an 800x600 viewport and a 190x90 box, hScale = 800/200 = 4 and vScale = 600/100 = 6,
        /// giving a scale of 4.
        /// </summary>
        public void ZoomAll()
        {
            // The padding of 10 world units leaves a margin, and it keeps the divisor non-zero
            // when the box has zero size.
            double safetyPadding = 10.0;
            double hScale;
            double vScale;
            hScale = camera.Viewport.Width/(worldBoundingBox.SizeX+safetyPadding);
            vScale = camera.Viewport.Height/(worldBoundingBox.SizeY+safetyPadding);
            // The smaller scale is taken so the box fits in both directions.
            camera.ScaleFactor = System.Math.Min(hScale, vScale);
            camera.Position = worldBoundingBox.CenterPoint;
        }
    }

    

    /// <summary>
    /// Size of the current view port.
    /// </summary>
    public struct Viewport
    {
        int width;
        int height;

        public int Width { get => width; set => width = value; }
        public int Height { get => height; set => height = value; }

        public Viewport(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
