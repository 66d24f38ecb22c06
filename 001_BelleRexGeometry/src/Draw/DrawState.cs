/*
 * Holds the settings a drawer reads when drawing: colors, line thickness, dash pattern, caps,
 * quality, and whether shapes are filled, bordered or both; the enums beside it name those
 * choices.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// A flags enum, so Fill | Border (value 3) asks for both a filled interior and an outline, and
    /// None asks for neither.
    /// </summary>
    [Flags]
    public enum DrawStyle
    {
        None = 0,
        Fill = 1,
        Border = 2
    }

    public enum TextAlign
    {
        Left,
        Center,
        Right
    }

    public enum TextAlignV
    {
        Bottom,
        Middle,
        Top
    }

    /// <summary>
    /// Colors, pen and style an <see cref="IDrawer"/> draws with. A thickness of -1 is the
    /// thinnest line GDI+ draws, one device pixel at any zoom.
    /// </summary>
    public class DrawState
    {
        public enum DrawQualities
        {
            Normal,
            High
        }

        /// <summary>
        /// Each member has the same numeric value as System.Drawing.Drawing2D.LineCap, so a cast
        /// converts between the two directly.
        /// </summary>
        public enum LineCapping
        {
            Flat = LineCap.Flat,
            Square = LineCap.Square,
            Round = LineCap.Round,
            Triangle = LineCap.Triangle,
            NoAnchor = LineCap.NoAnchor,
            SquareAnchor = LineCap.SquareAnchor,
            RoundAnchor = LineCap.RoundAnchor,
            DiamondAnchor = LineCap.DiamondAnchor,
            ArrowAnchor = LineCap.ArrowAnchor,
            Custom = LineCap.Custom,
            AnchorMask = LineCap.AnchorMask
        }

        public Color LineColor { get; set; } = Color.Black;
        public float LineThickness { get; set; } = -1;
        public Color FillColor { get; set; } = Color.Black;
        public Color TextColor { get; set; } = Color.Black;
        public float[] DashPattern { get; set; }
        public DrawQualities DrawQuality { get; set; } = DrawQualities.Normal;
        public LineCapping StartCap { get; set; } = LineCapping.Flat;
        public LineCapping EndCap { get; set; } = LineCapping.Flat;
        /// <summary>
        /// The default draws outlines only; filling needs the Fill flag set.
        /// </summary>
        public DrawStyle DrawStyle { get; set; } = DrawStyle.Border;
    }
}
