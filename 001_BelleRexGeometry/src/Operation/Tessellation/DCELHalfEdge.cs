/*
 * One directed side of an edge: it starts at Origin, Twin runs the other way along the same edge,
 * and Next and Prev walk the boundary of IncidentFace. The Set helpers write a link and its
 * reverse together, so Twin.Twin and Next.Prev point back.
 */
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Tessellation
{
	public class DCELHalfEdge
	{
		public DCELVertex Origin
		{
			get;
			set;
		}

		/// <summary>
		/// Twin HalfEdge pointer
		/// </summary>
		public DCELHalfEdge Twin
		{
			get;
			set;
		}

		/// <summary>
		/// Next HalfEdge pointer
		/// </summary>
		public DCELHalfEdge Next
		{
			get;
			set;
		}

		/// <summary>
		/// Previous HalfEdge pointer
		/// </summary>
		public DCELHalfEdge Prev
		{
			get;
			set;
		}

		public DCELFace IncidentFace
		{
			get;
			set;
		}

		public object Data
		{
			get;
			set;
		}

		public DCELHalfEdge()
		{
			Origin = null;
			Twin = null;
			Next = null;
			Prev = null;
			IncidentFace = null;
		}

		internal void SetTwinAndTwinsTwin(DCELHalfEdge twin)
		{
			Twin = twin;
			twin.Twin = this;
		}

		internal void SetNextAndNextPrev(DCELHalfEdge next)
		{
			Next = next;
			next.Prev = this;
		}

		internal void SetPrevAndPrevNext(DCELHalfEdge prev)
		{
			Prev = prev;
			prev.Next = this;
		}
	}
}
