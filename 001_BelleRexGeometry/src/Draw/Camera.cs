using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// Maps world coordinates to the screen. position is the world point at the centre of the view,
    /// and scaleFactor is screen units per world unit.
    /// </summary>
    public class Camera
    {
        private Point3d position;

        private double scaleFactor;
        /// <summary>
        /// Scale factor between world unit dimension and UI dimension
        /// </summary>
        public double ScaleFactor { get => scaleFactor; set => scaleFactor = value; }

        private Viewport viewport;

        public Point3d Position { get => position; set => position = value; }
        public Viewport Viewport { get => viewport; set => viewport = value; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Camera()
        {
            this.position = Point3d.Origin;
            this.scaleFactor = 1;
            this.viewport = new Viewport(640, 480);
        }

        public void Transform(Matrix3d m)
        {
            this.position = m * position;
        }

        /// <summary>
        /// Device bounding box based on camera info
        /// </summary>
        public BoundingBox3d GetViewBoxIntoWorld()
        {
            return (GetViewBoxIntoWorld(viewport));
        }

        /// <summary>
        /// The visible world area is the viewport size divided by the scale, centred on position.
        /// For example, 640x480 at scale 2 gives a 320x240 box. A scale of zero gives infinite
        /// sizes.
        /// </summary>
        public BoundingBox3d GetViewBoxIntoWorld(Viewport vport)
        {
            double uiWidth = vport.Width / scaleFactor;
            double uiHeight = vport.Height / scaleFactor;

            Vector3d boxSizeVector = new Vector3d(uiWidth / 2, uiHeight / 2, 0);

            Point3d startCorner = position - boxSizeVector;
            Point3d endCorner = position + boxSizeVector;

            BoundingBox3d viewBox = new BoundingBox3d(startCorner, endCorner);
            return viewBox;
        }

        /// <summary>
        /// ModelView compose of position shifted to camera
        /// </summary>
        public Matrix3d GetModelViewMatrix()
        {
            // Scaling is set first; the translation is -scale * position, so position maps to the origin.
            Matrix3d modelview = new Matrix3d();
            modelview.MakeScale(scaleFactor, scaleFactor, scaleFactor);
            modelview.SetTranslate(-scaleFactor * position.X, -scaleFactor * position.Y, -scaleFactor * position.Z);
            return modelview;
        }
    }
}
