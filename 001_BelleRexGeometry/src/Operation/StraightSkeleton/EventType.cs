using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.StraightSkeleton
{
	/// <summary>
	///		Kind of an event: Edge = the bisectors of an edge meet, Split = a reflex vertex hits an edge
	/// </summary>
	public enum EventType
	{
		Edge,
		Split
	}

	/// <summary>
	///		An intersection event
	/// </summary>
	public class IntersectionEvent
	{
		private Point3d p;
		private EventType type;
		private double distance;
		private Vertex vertexA;
		private Vertex vertexB;
		private Edge oppositeEdge;

		public Point3d Point
		{
			get { return p; }
		}

		public Vertex VertexA
		{
			get { return vertexA; }
			set { vertexA = value; }
		}

		public Vertex VertexB
		{
			get { return vertexB; }
			set { vertexB = value; }
		}

		public EventType EventType
		{
			get { return type; }
		}

		public double Distance
		{
			get { return distance; }
			set { distance = value; }
		}

		public Edge OppositeEdge
		{
			get { return oppositeEdge; }
			set { oppositeEdge = value; }
		}

		public IntersectionEvent(Point3d p, EventType type)
		{
			this.p = p;
			this.type = type;
			this.vertexA = null;
			this.vertexB = null;
			// MaxValue marks an event with no distance set yet, so it sorts as farthest until one
			// is given.
			this.distance = double.MaxValue;
			this.oppositeEdge = null;
		}

		public override string ToString()
		{
			return String.Format("IntersectionEvent({0}, {1})", distance, p.ToString());
		}
	}

	/// <summary>
	///		A priority formula to detect the closest intersection event 
	///		in the intersection event queue
	/// </summary>
	public class PrioritizeClosestIntersectionEvents : IComparer<IntersectionEvent>
	{
		/// <summary>
		/// The order is reversed, so a smaller distance ranks higher; a max-first queue thus yields
		/// the closest event first.
		/// </summary>
		public int Compare(IntersectionEvent x, IntersectionEvent y)
		{
			if (x.Distance < y.Distance)
			{
				return 1;
			}
			if (x.Distance == y.Distance)
			{
				return 0;
			}
			return -1;
		}
	}

	struct SplitPoint
	{
		public Point3d p;
		public Edge oppositeEdge;

		public SplitPoint(Point3d p, Edge edge)
		{
			this.p = p;
			this.oppositeEdge = edge;
		}
	}
}
