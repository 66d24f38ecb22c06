namespace BelleRex.Geometry.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using BelleRex.Geometry.Draw;
	
	/// <summary>
	/// A user control for displaying geometry data.
	/// </summary>
	public class DrawSurface : UserControl
	{
		#region Fields
		
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// This is created as the object is built, before InitializeComponent wires the handlers,
		/// so no handler ever sees it as null.
		/// </summary>
		private GDISurface _GdiSurface = new GDISurface();
		
		#endregion

		#region Properties
	
		/// <summary>
		/// Gets a reference to the contained Viewer object.
		/// </summary>
		public Viewer Viewer
		{
			get
			{
				return _GdiSurface.Viewer;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indiciatng whether to draw the coordinate axis.
		/// </summary>
		public bool CoordinateAxis
		{
			get
			{
				return _GdiSurface.CoordinateAxis;
			}
			set
			{
				_GdiSurface.CoordinateAxis = value;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indiciatng whether to draw the coordinate grid.
		/// </summary>
		public bool CoordinateGrid
		{
			get
			{
				return _GdiSurface.CoordinateGrid;
			}
			set
			{
				_GdiSurface.CoordinateGrid = value;
			}
		}
		
		/// <summary>
		/// Gets the currently active World/Projection Matrix.
		/// </summary>
		public System.Drawing.Drawing2D.Matrix WorldProjMatrix
		{
			get
			{
				return _GdiSurface.WorldProjMatrix;
			}
		}
		
		/// <summary>
		/// Gets or sets the View transform matrix.
		/// </summary>
		public BelleRex.Geometry.Math.Matrix3d Transform
		{
			get
			{
				return _GdiSurface.Transform;
			}
			set
			{
				_GdiSurface.Transform = value;
			}
		}
		
		#endregion		
		
		#region Construction
		
		/// <summary>
		/// Creates a new DrawSurface instance.
		/// </summary>
		public DrawSurface()
		{
			InitializeComponent();
			
			// Opaque stops the control from painting its own background, so every paint must fill
			// the whole clip area. AllPaintingInWmPaint skips the separate erase step, and
			// OptimizedDoubleBuffer draws off-screen first. Together these stop flicker.
			this.SetStyle(ControlStyles.Opaque |
			              ControlStyles.AllPaintingInWmPaint |
			              ControlStyles.OptimizedDoubleBuffer, true);
		}		

		#endregion Construction		
			
		#region Event Handlers

		private void DrawSurface_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The clip rectangle limits drawing to the area that needs repainting.
			_GdiSurface.Paint(e.Graphics, e.ClipRectangle);
		}

		private void DrawSurface_Resize(object sender, System.EventArgs e)
		{
			// ClientSize excludes borders, so the surface gets only the area it can draw in.
			_GdiSurface.Resize(this.ClientSize);
		}

		private void DrawSurface_BackColorChanged(object sender, System.EventArgs e)
		{
			// The control paints no background of its own, so the surface must be given the colour
			// to use.
			_GdiSurface.BackColor = this.BackColor;
		}

		#endregion Event Handlers		
			
		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DrawSurface
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DrawSurface";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawSurface_Paint);
			this.BackColorChanged += new System.EventHandler(this.DrawSurface_BackColorChanged);
			this.Resize += new System.EventHandler(this.DrawSurface_Resize);
			this.ResumeLayout(false);
		}
		
		#endregion Methods
	}
}
