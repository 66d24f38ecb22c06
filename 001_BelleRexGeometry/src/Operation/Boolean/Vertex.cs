/*
 * Represents a graph vertex at a point together with its outgoing half-edges. It counts as visited
 * only when every outgoing edge has been visited, so a vertex with no outgoing edges is always
 * visited.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Math.Rational;

namespace BelleRex.Geometry.Operation.Boolean
{
	public class Vertex
	{
		public Point2 Point
		{
			get { return p; }
		}
		private Point2 p;

		public List<HalfEdge> OutgoingEdges
		{
			get { return outEdges; }
		}
		private List<HalfEdge> outEdges = new List<HalfEdge>();

		public bool Visited
		{
			get { return IsVisited(); }
		}

		public Vertex(Point2 p)
		{
			this.p = p;
		}

		private bool IsVisited()
		{
			bool allVisited = true;
			foreach (HalfEdge edge in outEdges)
			{
				if (false == edge.Visited)
				{
					allVisited = false;
					break;
				}
			}
			return allVisited;
		}
	}
}
