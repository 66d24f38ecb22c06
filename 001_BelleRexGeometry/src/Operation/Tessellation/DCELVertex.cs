/*
 * A point of the structure with one outgoing half-edge, attached Data, and Index, which stays -1
 * until DCEL.AddVertex assigns its list position.
 */
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Tessellation
{
	public class DCELVertex
	{
		public Point3d Point
		{
			get;
			set;
		}

		public DCELHalfEdge IncidentEdge
		{
			get;
			set;
		}

		public object Data
		{
			get;
			set;
		}

		public int Index
		{
			get;
			set;
		}

		public DCELVertex()
		{
			IncidentEdge = null;
			Data = null;
			Index = -1;
		}
	}
}
