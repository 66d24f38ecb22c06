/*
 * Keeps a doubly connected edge list of faces, vertices and half-edges and turns it into a
 * Delaunay-style triangulation. CreateFromSimplePolygon builds the start state: one bounded face
 * inside the polygon and one outer face that has only a hole boundary. AddDiagonal then splits
 * faces. AddPointInsideTriangularFace splits one or two triangles around a new point and calls
 * LegalizeEdge, which flips edges through FlipHalfEdge for as long as the circumcircle test in
 * IsInvalidNoTriangularCheck fails. FindFace and GetNextHalfEdgeIntersection walk from face to
 * face along a segment toward a point. When QuadTreeTriangleCentroids is set, each triangle being
 * rewired is removed from it before the change and added back after, and reused faces are marked
 * Dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Search.Quadtree;

namespace BelleRex.Geometry.Operation.Tessellation
{
	public class DCEL
	{
		/// <summary>
		/// Positive values mean a vertex was inserted. AddPointInsideTriangularFace tests the code
		/// with &gt; PointOutsideTriangle, so the numeric order of the members matters.
		/// </summary>
		public enum DCELAddPointCode
		{
			NotTriangular = -2,
			PointOnVertex = -1,
			PointOutsideTriangle = 0,
			PointInsideTriangle = 1,
			PointOnSingleTriangleLine = 2,
			PointOnDoubleTriangleLine = 3
		}

		/// <summary>
		/// Optional spatial index of the faces' QuadValue entries. Null means no index is kept, and
		/// each use of it is guarded by a null check.
		/// </summary>
		public QuadTreeManager QuadTreeTriangleCentroids
		{
			get;
			set;
		}

		public List<DCELFace> Faces
		{
			get;
			set;
		}

		public List<DCELVertex> Vertices
		{
			get;
			set;
		}

		public List<DCELHalfEdge> HalfEdges
		{
			get;
			set;
		}

		/// <summary>
		/// Counts the recursive flips LegalizeEdgeLazy has done in the current LegalizeLazy run. It
		/// is compared against _MaxLegalization, which is set to ten times the half-edge count at
		/// the start of the run.
		/// </summary>
		private int _LegalizeLazyCounter;
		private int _MaxLegalization;

		/// <summary>
		/// Set when LegalizeEdge goes deeper than 20 levels. While it is set, every LegalizeEdge
		/// call returns without checking its edge.
		/// </summary>
		public bool _BREAKALL;
		/// <summary>
		/// Current nesting depth of LegalizeEdge. Each call increments it on entry and decrements
		/// it on every exit path, so it is 0 between top-level calls.
		/// </summary>
		public int _LegalizeStacksize;

		public DCEL()
		{
			Faces = new List<DCELFace>();
			Vertices = new List<DCELVertex>();
			HalfEdges = new List<DCELHalfEdge>();
		}

		/// <summary>
		/// Index is the vertex's position in Vertices, so it matches only while vertices enter
		/// through here and none are removed.
		/// </summary>
		public void AddVertex(DCELVertex vertex)
		{
			vertex.Index = Vertices.Count;
			Vertices.Add(vertex);
		}

		/// <summary>
		/// The outer face is recognised by having no outer boundary but at least one hole boundary,
		/// as CreateFromSimplePolygon sets it up. Returns the first such face, or null.
		/// </summary>
		public DCELFace GetOuterFace()
		{
			foreach (DCELFace face in Faces)
			{
				if (face.OuterComponent == null
					&& face.InnerComponents.Count > 0)
				{
					return face;
				}
			}
			return null;
		}

		/// <summary>
		/// Empties the structure and the quadtree but leaves the legalization counters and
		/// _BREAKALL as they are.
		/// </summary>
		public void Reset()
		{
			Faces.Clear();
			Vertices.Clear();
			HalfEdges.Clear();
			if (QuadTreeTriangleCentroids != null)
			{
				QuadTreeTriangleCentroids.Clear();
			}
		}

		/// <summary>
		/// Restores the circumcircle condition around vertex after it was inserted. halfEdge is a
		/// side opposite vertex; if it fails the test it is flipped, and the two sides of the far
		/// triangle, which now face vertex, are checked recursively.
		/// </summary>
		public void LegalizeEdge(DCELVertex vertex, DCELHalfEdge halfEdge)
		{
			_LegalizeStacksize++;
			// Depth guard: the 21st nested call sets _BREAKALL instead of working, so a long chain
			// of flips stops rather than recursing further.
			if (_LegalizeStacksize > 20)
			{
				_LegalizeStacksize--;
				_BREAKALL = true;
				return;
			}
			// Once _BREAKALL is set, pending calls unwind without flipping. The flag is cleared
			// only by a call that arrives at depth 0, and that top-level call also returns without
			// checking its edge.
			if (_BREAKALL)
			{
				_LegalizeStacksize--;
				if (_LegalizeStacksize == 0)
				{
					_BREAKALL = false;
				}
				return;
			}

			if (IsInvalid(halfEdge))
			{
				DCELHalfEdge startEdge = halfEdge;

				// The flip must start from the far triangle. If halfEdge's own triangle has vertex
				// as a corner, its twin is the side that lies in the far triangle.
				if (halfEdge.Origin == vertex ||
					halfEdge.Next.Origin == vertex ||
					halfEdge.Next.Next.Origin == vertex)
				{
					startEdge = startEdge.Twin;
				}

				// Taken before the flip because FlipHalfEdge rewires the Next pointers. These are
				// the two far-triangle sides other than the flipped edge.
				DCELHalfEdge legalNext = startEdge.Next;
				DCELHalfEdge legalPrev = legalNext.Next;
				// FlipHalfEdge repeats the circumcircle test and flips only if it still fails.
				FlipHalfEdge(halfEdge);
				LegalizeEdge(vertex, legalNext);
				// The first recursive call may have flipped legalPrev away from vertex, so it is
				// legalized only if one of its triangle's corners is still vertex.
				if (legalPrev.Origin == vertex ||
					legalPrev.Next.Origin == vertex ||
					legalPrev.Next.Next.Origin == vertex)
				{
					LegalizeEdge(vertex, legalPrev);
				}
			}

			_LegalizeStacksize--;
		}

		/// <summary>
		/// Legalizes the whole triangulation without a known new vertex. Every stored half-edge is
		/// tried once, and each flip spreads to the surrounding sides. After HalfEdges.Count * 10
		/// counted flips the spreading stops, while the loop still tries each remaining half-edge.
		/// Flips add no half-edges, so the list does not change during the foreach.
		/// </summary>
		public void LegalizeLazy()
		{
			_LegalizeLazyCounter = 0;
			_MaxLegalization = this.HalfEdges.Count * 10;
			foreach (DCELHalfEdge halfEdge in HalfEdges)
			{
				LegalizeEdgeLazy(halfEdge);
			}
		}

		/// <summary>
		/// Flips halfEdge if it fails the circumcircle test, then tries the four outer sides of the
		/// quadrilateral the two triangles form. After a flip, halfEdge's Next and Prev and its
		/// twin's Next and Prev are exactly those four sides. Once the cap is reached, the flip
		/// still happens, but nothing spreads and false is returned.
		/// </summary>
		private bool LegalizeEdgeLazy(DCELHalfEdge halfEdge)
		{
			if (FlipHalfEdge(halfEdge))
			{
				if (_LegalizeLazyCounter < _MaxLegalization)
				{
					_LegalizeLazyCounter++;
					DCELHalfEdge hexNext1 = halfEdge.Next;
					DCELHalfEdge hexPrev1 = halfEdge.Prev;
					DCELHalfEdge hexNext2 = halfEdge.Twin.Next;
					DCELHalfEdge hexPrev2 = halfEdge.Twin.Prev;
					LegalizeEdgeLazy(hexNext1);
					LegalizeEdgeLazy(hexPrev1);
					LegalizeEdgeLazy(hexNext2);
					LegalizeEdgeLazy(hexPrev2);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the face when the point is inside it or on its boundary. Otherwise it steps to
		/// the neighbouring face across the edge that the way from the face's centroid to the point
		/// crosses, and returns null when there is none.
		/// </summary>
		public DCELFace FindFace(DCELFace face, Point3d point)
		{
			// On-edge points count as found, so a point on a shared edge is returned in whichever
			// face the walk reaches first.
			bool isOnEdge = false;
			bool isInside = face.IsPointInside(point, out isOnEdge);
			if (isInside || isOnEdge)
			{
				return face;
			}
			else if (face.OuterComponent != null)
			{
				// Recomputed on every visit so that the crossing test uses the face's current
				// corners.
				face.RecalculateCentroid();
				DCELHalfEdge halfEdge = face.OuterComponent;
				do
				{
					// Steps across the first boundary edge that the centroid-to-point segment
					// crosses. Each step recurses, so the call depth equals the number of faces
					// walked. The outer face has no OuterComponent and ends the walk with null.
					if (AreLinesIntersecting(halfEdge.Origin.Point, halfEdge.Next.Origin.Point, face.Centroid, point))
					{
						return FindFace(halfEdge.Twin.IncidentFace, point);
					}
					halfEdge = halfEdge.Next;
				}
				while (halfEdge != face.OuterComponent);
			}
			return null;
		}

		/// <summary>
		/// Determines whether the line segment defined by points <paramref name="p1L1"/> and <paramref name="p2L1"/>
		/// intersects the line segment defined by points <paramref name="p1L2"/> and <paramref name="p2L2"/>
		/// </summary>
		/// <returns>True if the segments intersect, also when the intersection lies close to an end point; False for parallel segments</returns>
		public static bool AreLinesIntersecting(Point3d p1L1, Point3d p2L1, Point3d p1L2, Point3d p2L2)
		{
			Vector3d direction1 = p2L1 - p1L1;
			Vector3d direction2 = p2L2 - p1L2;

			// Parallel directions would make the shared denominator below zero, so they are
			// rejected first, overlapping collinear segments included.
			if (direction1.IsParallelXY(direction2))
			{
				return false;
			}

			double dx1 = p2L1.X - p1L1.X;
			double dy1 = p2L1.Y - p1L1.Y;
			double dx2 = p2L2.X - p1L2.X;
			double dy2 = p2L2.Y - p1L2.Y;

			double scale;
			// db_t is the parameter on the second segment, found by solving p1L1 +
			// scale*direction1 = p1L2 + db_t*direction2 with 2D cross products. Example:
			// (0,0)-(2,0) against (1,-1)-(1,1) gives db_t = (-1*2 - 0*1)/(0*0 - 2*2) = 0.5.
			double db_t = ((p1L2.Y - p1L1.Y) * dx1 - dy1 * (p1L2.X - p1L1.X)) / (dy1 * dx2 - dx1 * dy2);
			// scale, the parameter on the first segment, is taken from the larger coordinate of
			// direction1 to avoid dividing by a near-zero value. In the example dx1 = 2, so scale
			// = (1 + 0.5*0)/2 = 0.5; both values lie in [0,1] and the result is true.
			if (System.Math.Abs(dx1) >= System.Math.Abs(dy1))
			{
				scale = (p1L2.X - p1L1.X + db_t * dx2) / dx1;
			}
			else
			{
				scale = (p1L2.Y - p1L1.Y + db_t * dy2) / dy1;
			}

			bool onLine1 = ((0d <= scale && scale <= 1d));
			bool onLine2 = ((0d <= db_t && db_t <= 1d));
			if (onLine1 && onLine2)
			{
				return true;
			}

			// Outside [0,1] the segments can still touch within the AreCloseXY tolerance. Both
			// parameters give the crossing point, which is then compared with each segment's end
			// points.
			Point3d intersectionVertex1 = p1L1 + direction1 * scale;
			Point3d intersectionVertex2 = p1L2 + direction2 * db_t;

			bool atEndOfLine1 = intersectionVertex1.AreCloseXY(p1L1) || intersectionVertex1.AreCloseXY(p2L1);
			bool atEndOfLine2 = intersectionVertex2.AreCloseXY(p1L2) || intersectionVertex2.AreCloseXY(p2L2);

			// A crossing counts if it lies within one segment and near an end of the other, or
			// near an end of both.
			if ((onLine1 && atEndOfLine2) || (onLine2 && atEndOfLine1) || (atEndOfLine1 && atEndOfLine2))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks the boundary loop of originEdge from its Next around to itself. Each edge is
		/// tested against the segment from the midpoint of intersectionEdge to pointToSearchFor,
		/// and the twin of the first edge crossed, which lies in the neighbouring face, is
		/// returned. intersectionEdge is skipped so that the edge the segment starts on is not
		/// reported.
		/// </summary>
		public static DCELHalfEdge GetNextHalfEdgeIntersection(DCELHalfEdge originEdge, Point3d pointToSearchFor, DCELHalfEdge intersectionEdge)
		{
			Point3d start = intersectionEdge.Origin.Point.MidPoint(intersectionEdge.Next.Origin.Point);
			DCELHalfEdge halfEdge = originEdge.Next;
			while (halfEdge != originEdge)
			{
				if (intersectionEdge != halfEdge)
				{
					if (AreLinesIntersecting(halfEdge.Origin.Point, halfEdge.Next.Origin.Point, start, pointToSearchFor))
					{
						return halfEdge.Twin;
					}
				}
				halfEdge = halfEdge.Next;
			}
			// The loop stops on originEdge, so it is tested here. If originEdge is the skipped
			// edge, its twin is returned without a test, leading back across it. Null means no
			// edge of the loop was crossed.
			if (intersectionEdge != originEdge)
			{
				if (AreLinesIntersecting(halfEdge.Origin.Point, halfEdge.Next.Origin.Point, start, pointToSearchFor))
				{
					return halfEdge.Twin;
				}
			}
			else
			{
				return originEdge.Twin;
			}
			return null;
		}

		/// <summary>
		/// Inserts position as a new vertex into a triangular face and returns how it went. Inside
		/// the triangle, the face is split into three; on an edge, the one or two triangles sharing
		/// that edge are split. Near a corner, outside, or for a non-triangle, nothing changes.
		/// Each split ends by legalizing the sides opposite the new vertex.
		/// </summary>
		public DCELAddPointCode AddPointInsideTriangularFaceCodeReturn(DCELFace face, Point3d position, object vertexData)
		{
			if (!face.IsTriangular)
			{
				return DCELAddPointCode.NotTriangular;
			}

			bool onEdge = false;
			bool isInside = face.IsPointInside(position, out onEdge);

			if (isInside)
			{
				DCELFace oldface = face;
				// The face is reused as one of the three new triangles, so its quadtree entry is
				// dropped now and added back after rewiring.
				if (QuadTreeTriangleCentroids != null)
				{
					QuadTreeTriangleCentroids.RemoveValue(oldface.QuadValue);
				}

				DCELFace newFace1 = new DCELFace();
				DCELFace newFace2 = new DCELFace();


				// With outer edges A→B, B→C and C→A and new vertex P, the triangles become A→B→P,
				// B→C→P and C→A→P. The old edges stay in place, and each gets two new half-edges.
				DCELHalfEdge hEdge1Face1 = face.OuterComponent;
				DCELHalfEdge hEdge2Face1 = new DCELHalfEdge();
				DCELHalfEdge hEdge3Face1 = new DCELHalfEdge();
				this.HalfEdges.Add(hEdge2Face1);
				this.HalfEdges.Add(hEdge3Face1);


				DCELHalfEdge hEdge1Face2 = face.OuterComponent.Next;
				DCELHalfEdge hEdge2Face2 = new DCELHalfEdge();
				DCELHalfEdge hEdge3Face2 = new DCELHalfEdge();
				this.HalfEdges.Add(hEdge2Face2);
				this.HalfEdges.Add(hEdge3Face2);

				DCELHalfEdge hEdge1Face3 = face.OuterComponent.Next.Next;
				DCELHalfEdge hEdge2Face3 = new DCELHalfEdge();
				DCELHalfEdge hEdge3Face3 = new DCELHalfEdge();
				this.HalfEdges.Add(hEdge2Face3);
				this.HalfEdges.Add(hEdge3Face3);

				DCELVertex vertexHEdge1Face2 = hEdge1Face2.Origin;
				DCELVertex vertexHEdge1Face3 = hEdge1Face3.Origin;
				DCELVertex vertexHEdge1Face1 = hEdge1Face1.Origin;

				DCELVertex vertexNew = new DCELVertex();
				vertexNew.Point = position;
				vertexNew.Data = vertexData;
				AddVertex(vertexNew);

				hEdge3Face1.Origin = vertexNew;
				hEdge3Face2.Origin = vertexNew;
				hEdge3Face3.Origin = vertexNew;
				// A, B and C keep their incident edges because their old outgoing edges still
				// start at them.
				vertexNew.IncidentEdge = hEdge3Face1;

				// hEdge2 of each triangle runs from the end of the old edge to P, and hEdge3 from
				// P back to its start, for example B→P and P→A in the first triangle.
				hEdge2Face1.Origin = vertexHEdge1Face2;
				hEdge2Face2.Origin = vertexHEdge1Face3;
				hEdge2Face3.Origin = vertexHEdge1Face1;

				// Twins pair across the new spokes: B→P with P→B, C→P with P→C, and A→P with P→A.
				hEdge2Face1.SetTwinAndTwinsTwin(hEdge3Face2);
				hEdge2Face2.SetTwinAndTwinsTwin(hEdge3Face3);
				hEdge2Face3.SetTwinAndTwinsTwin(hEdge3Face1);

				hEdge1Face1.SetNextAndNextPrev(hEdge2Face1);
				hEdge2Face1.SetNextAndNextPrev(hEdge3Face1);
				hEdge3Face1.SetNextAndNextPrev(hEdge1Face1);

				hEdge1Face2.SetNextAndNextPrev(hEdge2Face2);
				hEdge2Face2.SetNextAndNextPrev(hEdge3Face2);
				hEdge3Face2.SetNextAndNextPrev(hEdge1Face2);

				hEdge1Face3.SetNextAndNextPrev(hEdge2Face3);
				hEdge2Face3.SetNextAndNextPrev(hEdge3Face3);
				hEdge3Face3.SetNextAndNextPrev(hEdge1Face3);

				//face setting
				hEdge1Face1.IncidentFace = oldface;
				hEdge2Face1.IncidentFace = oldface;
				hEdge3Face1.IncidentFace = oldface;

				hEdge1Face2.IncidentFace = newFace1;
				hEdge2Face2.IncidentFace = newFace1;
				hEdge3Face2.IncidentFace = newFace1;

				hEdge1Face3.IncidentFace = newFace2;
				hEdge2Face3.IncidentFace = newFace2;
				hEdge3Face3.IncidentFace = newFace2;

				oldface.OuterComponent = hEdge1Face1;
				newFace1.OuterComponent = hEdge1Face2;
				newFace2.OuterComponent = hEdge1Face3;

				oldface.Dirty = true;

				this.Faces.Add(newFace1);
				this.Faces.Add(newFace2);

				if (QuadTreeTriangleCentroids != null)
				{
					QuadTreeTriangleCentroids.Add(oldface.QuadValue);
					QuadTreeTriangleCentroids.Add(newFace1.QuadValue);
					QuadTreeTriangleCentroids.Add(newFace2.QuadValue);
				}
				// The three old edges are the ones opposite P, where legalization starts.
				LegalizeEdge(vertexNew, hEdge1Face1);
				LegalizeEdge(vertexNew, hEdge1Face2);
				LegalizeEdge(vertexNew, hEdge1Face3);

				return DCELAddPointCode.PointInsideTriangle;
			}
			else
			{
				if (onEdge)
				{
					DCELHalfEdge halfEdge1 = face.OuterComponent;
					DCELHalfEdge halfEdge2 = face.OuterComponent.Next;
					DCELHalfEdge halfEdge3 = face.OuterComponent.Next.Next;
					// A point close to a corner is reported as PointOnVertex, and the mesh is left
					// unchanged.
					if (position.AreCloseXY(halfEdge1.Origin.Point) || position.AreCloseXY(halfEdge2.Origin.Point) || position.AreCloseXY(halfEdge3.Origin.Point))
					{
						return DCELAddPointCode.PointOnVertex;
					}

					Vector3d vec1 = halfEdge1.Next.Origin.Point - halfEdge1.Origin.Point;
					Vector3d vec2 = halfEdge2.Next.Origin.Point - halfEdge2.Origin.Point;
					Vector3d vec3 = halfEdge3.Next.Origin.Point - halfEdge3.Origin.Point;

					Vector3d vecPos1 = position - halfEdge1.Origin.Point;
					Vector3d vecPos2 = position - halfEdge2.Origin.Point;
					Vector3d vecPos3 = position - halfEdge3.Origin.Point;

					DCELHalfEdge halfEdgeCandidate = null;
					vec1.Normalize();
					vec2.Normalize();
					vec3.Normalize();
					vecPos1.Normalize();
					vecPos2.Normalize();
					vecPos3.Normalize();

					// The edge holding the point is the one whose direction best matches the
					// direction from its origin to the point, because the absolute cosine is 1 on
					// the edge. Example: triangle (0,0),(4,0),(0,4) with point (2,0) gives 1,
					// about 0.707 and about 0.894, so the first edge wins.
					double dot11 = System.Math.Abs(vec1.Dot(vecPos1));
					double dot12 = System.Math.Abs(vec2.Dot(vecPos2));
					double dot13 = System.Math.Abs(vec3.Dot(vecPos3));

					double maxDot = System.Math.Max(dot11, System.Math.Max(dot12, dot13));

					// On equal values the first edge is preferred, then the second.
					if (maxDot == dot11)
					{
						halfEdgeCandidate = halfEdge1;
					}
					else if (maxDot == dot12)
					{
						halfEdgeCandidate = halfEdge2;
					}
					else
					{
						halfEdgeCandidate = halfEdge3;
					}

					// Both sides are triangles, so the quadrilateral around the edge is split into
					// four triangles meeting at the new vertex.
					if (halfEdgeCandidate.IncidentFace.IsTriangular && halfEdgeCandidate.Twin.IncidentFace.IsTriangular)
					{
						DCELHalfEdge hEdge1Face1 = halfEdgeCandidate;
						DCELHalfEdge hEdge2Face1 = hEdge1Face1.Next;
						DCELHalfEdge hEdge3Face1 = hEdge2Face1.Next;

						DCELHalfEdge hEdge1Face2 = halfEdgeCandidate.Twin;
						DCELHalfEdge hEdge2Face2 = hEdge1Face2.Next;
						DCELHalfEdge hEdge3Face2 = hEdge2Face2.Next;

						DCELHalfEdge hEdge1Face3 = new DCELHalfEdge();
						DCELHalfEdge hEdge2Face3 = new DCELHalfEdge();
						DCELHalfEdge hEdge3Face3 = new DCELHalfEdge();

						DCELHalfEdge hEdge1Face4 = new DCELHalfEdge();
						DCELHalfEdge hEdge2Face4 = new DCELHalfEdge();
						DCELHalfEdge hEdge3Face4 = new DCELHalfEdge();

						this.HalfEdges.Add(hEdge1Face3);
						this.HalfEdges.Add(hEdge2Face3);
						this.HalfEdges.Add(hEdge3Face3);

						this.HalfEdges.Add(hEdge1Face4);
						this.HalfEdges.Add(hEdge2Face4);
						this.HalfEdges.Add(hEdge3Face4);

						DCELFace oldFace1 = hEdge1Face1.IncidentFace;
						DCELFace oldFace2 = hEdge1Face2.IncidentFace;

						if (QuadTreeTriangleCentroids != null)
						{
							QuadTreeTriangleCentroids.RemoveValue(oldFace1.QuadValue);
							QuadTreeTriangleCentroids.RemoveValue(oldFace2.QuadValue);
						}

						DCELFace newFace1 = new DCELFace();
						DCELFace newFace2 = new DCELFace();
						this.Faces.Add(newFace1);
						this.Faces.Add(newFace2);

						// Naming the candidate X→Y with third corner Z, and its twin Y→X with
						// third corner W, these four vertices are X, W, Y and Z.
						DCELVertex vertexHEdge1Face1 = hEdge2Face2.Origin;
						DCELVertex vertexHEdge1Face2 = hEdge3Face2.Origin;
						DCELVertex vertexHEdge1Face3 = hEdge2Face1.Origin;
						DCELVertex vertexHEdge1Face4 = hEdge3Face1.Origin;

						DCELVertex vertexNew = new DCELVertex();
						vertexNew.Point = position;
						vertexNew.Data = vertexData;
						AddVertex(vertexNew);
						// Each corner keeps, as its incident edge, an old half-edge that still
						// starts at it after rewiring: X→W, W→Y, Y→Z and Z→X.
						vertexHEdge1Face1.IncidentEdge = hEdge2Face2;
						vertexHEdge1Face2.IncidentEdge = hEdge3Face2;
						vertexHEdge1Face3.IncidentEdge = hEdge2Face1;
						vertexHEdge1Face4.IncidentEdge = hEdge3Face1;
						vertexNew.IncidentEdge = hEdge1Face1;

						// The new spokes are P-Z, P-X and P-W. The candidate and its twin become
						// P→Y and Y→P and stay twins.
						hEdge1Face3.SetTwinAndTwinsTwin(hEdge1Face4);
						hEdge3Face3.SetTwinAndTwinsTwin(hEdge3Face4);
						hEdge2Face4.SetTwinAndTwinsTwin(hEdge2Face3);
						hEdge1Face1.SetTwinAndTwinsTwin(hEdge1Face2);

						//Opened Triangle 1
						hEdge2Face1.SetNextAndNextPrev(hEdge1Face3);
						hEdge1Face3.SetNextAndNextPrev(hEdge1Face1);
						hEdge1Face1.SetNextAndNextPrev(hEdge2Face1);

						// The four triangles are Y→Z→P and W→Y→P, which keep the two old faces,
						// and Z→X→P and X→W→P, which get the new faces.
						hEdge2Face1.IncidentFace = oldFace1;
						hEdge1Face3.IncidentFace = oldFace1;
						hEdge1Face1.IncidentFace = oldFace1;

						oldFace1.OuterComponent = hEdge1Face1;

						hEdge2Face1.Origin = vertexHEdge1Face3;
						hEdge1Face3.Origin = vertexHEdge1Face4;
						hEdge1Face1.Origin = vertexNew;
						//Opened Triangle 1

						//Opened Triangle 2
						hEdge3Face2.SetNextAndNextPrev(hEdge1Face2);
						hEdge1Face2.SetNextAndNextPrev(hEdge2Face3);
						hEdge2Face3.SetNextAndNextPrev(hEdge3Face2);

						hEdge1Face2.IncidentFace = oldFace2;
						hEdge3Face2.IncidentFace = oldFace2;
						hEdge2Face3.IncidentFace = oldFace2;

						oldFace2.OuterComponent = hEdge1Face2;

						hEdge1Face2.Origin = vertexHEdge1Face3;
						hEdge3Face2.Origin = vertexHEdge1Face2;
						hEdge2Face3.Origin = vertexNew;
						//Opened Triangle 2

						//Opened Triangle 3
						hEdge3Face1.SetNextAndNextPrev(hEdge3Face3);
						hEdge3Face3.SetNextAndNextPrev(hEdge1Face4);
						hEdge1Face4.SetNextAndNextPrev(hEdge3Face1);

						hEdge3Face1.IncidentFace = newFace1;
						hEdge3Face3.IncidentFace = newFace1;
						hEdge1Face4.IncidentFace = newFace1;

						newFace1.OuterComponent = hEdge3Face1;

						hEdge3Face1.Origin = vertexHEdge1Face4;
						hEdge3Face3.Origin = vertexHEdge1Face1;
						hEdge1Face4.Origin = vertexNew;
						//Opened Triangle 3

						//Opened Triangle 4
						hEdge2Face2.SetNextAndNextPrev(hEdge2Face4);
						hEdge2Face4.SetNextAndNextPrev(hEdge3Face4);
						hEdge3Face4.SetNextAndNextPrev(hEdge2Face2);

						hEdge2Face2.IncidentFace = newFace2;
						hEdge2Face4.IncidentFace = newFace2;
						hEdge3Face4.IncidentFace = newFace2;

						newFace2.OuterComponent = hEdge2Face2;

						hEdge2Face2.Origin = vertexHEdge1Face1;
						hEdge2Face4.Origin = vertexHEdge1Face2;
						hEdge3Face4.Origin = vertexNew;
						//Opened Triangle 4

						oldFace1.Dirty = true;
						oldFace2.Dirty = true;

						if (QuadTreeTriangleCentroids != null)
						{
							QuadTreeTriangleCentroids.Add(oldFace1.QuadValue);
							QuadTreeTriangleCentroids.Add(oldFace2.QuadValue);
							QuadTreeTriangleCentroids.Add(newFace1.QuadValue);
							QuadTreeTriangleCentroids.Add(newFace2.QuadValue);
						}

						// These four sides of the former quadrilateral are the ones opposite P.
						LegalizeEdge(vertexNew, hEdge2Face1);
						LegalizeEdge(vertexNew, hEdge3Face1);
						LegalizeEdge(vertexNew, hEdge3Face2);
						LegalizeEdge(vertexNew, hEdge2Face2);

						return DCELAddPointCode.PointOnDoubleTriangleLine;
					}
					else if (halfEdgeCandidate.IncidentFace.IsTriangular ^ halfEdgeCandidate.Twin.IncidentFace.IsTriangular)
					{
						// Makes the candidate the half-edge inside the triangle, so the split
						// below works on that side.
						if (halfEdgeCandidate.Twin.IncidentFace.IsTriangular)
						{
							halfEdgeCandidate = halfEdgeCandidate.Twin;
						}

						DCELHalfEdge hEdge1Face1 = halfEdgeCandidate;
						DCELHalfEdge hEdge2Face1 = hEdge1Face1.Next;
						DCELHalfEdge hEdge3Face1 = hEdge2Face1.Next;

						DCELHalfEdge hEdge1Face3 = new DCELHalfEdge();
						DCELHalfEdge hEdge2Face3 = new DCELHalfEdge();
						DCELHalfEdge hEdge3Face3 = new DCELHalfEdge();

						DCELHalfEdge hEdge1Face2 = halfEdgeCandidate.Twin;
						DCELHalfEdge hEdge2Face2 = hEdge1Face2.Next;
						DCELHalfEdge hEdge3Face2 = new DCELHalfEdge();

						this.HalfEdges.Add(hEdge1Face3);
						this.HalfEdges.Add(hEdge2Face3);
						this.HalfEdges.Add(hEdge3Face3);
						this.HalfEdges.Add(hEdge3Face2);

						DCELFace newFace1 = hEdge1Face1.IncidentFace;

						if (QuadTreeTriangleCentroids != null)
						{
							QuadTreeTriangleCentroids.RemoveValue(newFace1.QuadValue);
						}

						DCELFace newFace2 = new DCELFace();
						this.Faces.Add(newFace2);

						DCELVertex vertexHEdge1Face1 = hEdge1Face1.Origin;
						DCELVertex vertexHEdge1Face2 = hEdge2Face1.Origin;
						DCELVertex vertexHEdge1Face3 = hEdge3Face1.Origin;

						DCELVertex vertexNew = new DCELVertex();
						vertexNew.Point = position;
						vertexNew.Data = vertexData;
						AddVertex(vertexNew);

						vertexHEdge1Face1.IncidentEdge = hEdge1Face3;
						vertexHEdge1Face2.IncidentEdge = hEdge2Face1;
						vertexHEdge1Face3.IncidentEdge = hEdge3Face1;
						vertexNew.IncidentEdge = hEdge1Face1;

						// In the other face, Y→X is shortened to Y→P, and the new half-edge P→X is
						// inserted before X's old outgoing edge.
						hEdge3Face2.SetNextAndNextPrev(hEdge2Face2);
						hEdge1Face2.SetNextAndNextPrev(hEdge3Face2);

						hEdge3Face2.Origin = vertexNew;
						hEdge1Face2.Origin = vertexHEdge1Face2;
						hEdge2Face2.Origin = vertexHEdge1Face1;

						hEdge3Face2.IncidentFace = hEdge1Face2.IncidentFace;

						// With the candidate X→Y and third corner Z, the triangle is cut into
						// P→Y→Z, kept in the reused face, and Z→X→P, in the new face. X→P is
						// twinned with P→X, and P→Z with Z→P.
						hEdge1Face3.SetTwinAndTwinsTwin(hEdge3Face2);
						hEdge2Face3.SetTwinAndTwinsTwin(hEdge3Face3);

						hEdge3Face1.SetNextAndNextPrev(hEdge1Face3);
						hEdge1Face3.SetNextAndNextPrev(hEdge2Face3);
						hEdge2Face3.SetNextAndNextPrev(hEdge3Face1);

						hEdge1Face1.SetNextAndNextPrev(hEdge2Face1);
						hEdge2Face1.SetNextAndNextPrev(hEdge3Face3);
						hEdge3Face3.SetNextAndNextPrev(hEdge1Face1);

						hEdge1Face1.Origin = vertexNew;
						hEdge2Face1.Origin = vertexHEdge1Face2;
						hEdge3Face1.Origin = vertexHEdge1Face3;
						hEdge1Face3.Origin = vertexHEdge1Face1;
						hEdge2Face3.Origin = vertexNew;
						hEdge3Face3.Origin = vertexHEdge1Face3;

						hEdge1Face1.IncidentFace = newFace1;
						hEdge2Face1.IncidentFace = newFace1;
						hEdge3Face3.IncidentFace = newFace1;

						hEdge3Face1.IncidentFace = newFace2;
						hEdge1Face3.IncidentFace = newFace2;
						hEdge2Face3.IncidentFace = newFace2;

						newFace1.OuterComponent = hEdge1Face1;
						newFace2.OuterComponent = hEdge3Face1;

						newFace1.Dirty = true;

						if (QuadTreeTriangleCentroids != null)
						{
							QuadTreeTriangleCentroids.Add(newFace1.QuadValue);
							QuadTreeTriangleCentroids.Add(newFace2.QuadValue);
						}

						// Y→Z and Z→X are the two sides opposite P.
						LegalizeEdge(vertexNew, hEdge2Face1);
						LegalizeEdge(vertexNew, hEdge3Face1);

						return DCELAddPointCode.PointOnSingleTriangleLine;
					}

				}
			}

			// Reached when the point is neither inside nor on the boundary, or when it lies on an
			// edge whose faces match neither branch.
			return DCELAddPointCode.PointOutsideTriangle;
		}

		public bool AddPointInsideTriangularFace(DCELFace face, Point3d position, object vertexData)
		{
			// True for the three inserting codes. False when the point was outside or on a corner,
			// or when the face was not a triangle.
			return AddPointInsideTriangularFaceCodeReturn(face, position, vertexData) > DCELAddPointCode.PointOutsideTriangle;
		}

		public bool AddPointInsideTriangularFace(DCELFace face, Point3d position)
		{
			return AddPointInsideTriangularFace(face, position, null);
		}

		/// <summary>
		/// Determines if the edge in given half edge is valid (fulfills the Delaunay criteria) or needs to be flipped.
		/// </summary>
		/// <param name="halfEdge">A half edge that is part of an edge that should be checked</param>
		/// <returns>True if the edge is invalid (not meeting Delaunay criteria)</returns>
		public bool IsInvalid(DCELHalfEdge halfEdge)
		{
			return halfEdge.IncidentFace.IsTriangular && halfEdge.Twin.IncidentFace.IsTriangular && IsInvalidNoTriangularCheck(halfEdge);
		}

		/// <summary>
		/// Tests whether the far corner of the twin's triangle lies inside the XY circumcircle of
		/// halfEdge's triangle. The radius is shrunk by one millionth, so a point on the circle
		/// does not count. Example: for corners (0,0),(2,0),(0,2) the centre is (1,1) and the
		/// radius is about 1.41421; a far corner at (2,2) lies exactly on the circle, so the edge
		/// stays.
		/// </summary>
		private bool IsInvalidNoTriangularCheck(DCELHalfEdge halfEdge)
		{
			Point3d circleCenterPoint;
			double circleRadius;
			// When Create3PointCircleXY reports failure, the edge is treated as valid.
			if (Trigonometry.Create3PointCircleXY(halfEdge.Origin.Point, halfEdge.Next.Origin.Point, halfEdge.Prev.Origin.Point, out circleCenterPoint, out circleRadius))
			{
				return ((circleRadius - circleRadius / 1000000) > (halfEdge.Twin.Prev.Origin.Point - circleCenterPoint).Length());
			}
			return false;
		}

		/// <summary>
		/// Flips the edge in given half edge if the edge is not meeting Delaunay criteria (IsInvalid).
		/// </summary>
		/// <param name="halfEdge">A half edge that is part of an edge that should be checked</param>
		/// <returns>True if the edge was flipped</returns>
		public bool FlipHalfEdge(DCELHalfEdge halfEdge)
		{
			// Only two triangles sharing the edge form a quadrilateral whose diagonal can be
			// rotated. No half-edge or face is created; all six half-edges are rewired in place.
			if (halfEdge.IncidentFace.IsTriangular && halfEdge.Twin.IncidentFace.IsTriangular)
			{
				if (IsInvalidNoTriangularCheck(halfEdge))
				{
					DCELHalfEdge hEdge1 = halfEdge;
					DCELHalfEdge hEdge2 = hEdge1.Next;
					DCELHalfEdge hEdge3 = hEdge2.Next;
					DCELHalfEdge hEdge4 = halfEdge.Twin;
					DCELHalfEdge hEdge5 = hEdge4.Next;
					DCELHalfEdge hEdge6 = hEdge5.Next;
					DCELFace face1 = hEdge1.IncidentFace;
					DCELFace face2 = hEdge4.IncidentFace;
					// With hEdge1 = A→B, hEdge2 = B→C and hEdge3 = C→A, and the twin side B→A, A→D
					// and D→B, vertex2 is C and vertex4 is D. After the flip the edge runs between
					// D and C.
					DCELVertex vertex2 = hEdge3.Origin;
					DCELVertex vertex4 = hEdge6.Origin;

					if (QuadTreeTriangleCentroids != null)
					{
						QuadTreeTriangleCentroids.RemoveValue(face1.QuadValue);
						QuadTreeTriangleCentroids.RemoveValue(face2.QuadValue);
					}

					//Set new Face to Half edges
					face1.OuterComponent = hEdge1;
					face1.Dirty = true;
					face2.OuterComponent = hEdge4;
					face2.Dirty = true;

					//Change the Origin
					hEdge1.Origin.IncidentEdge = hEdge5;
					hEdge4.Origin.IncidentEdge = hEdge2;
					// hEdge1 becomes D→C and hEdge4 becomes C→D, which is why A and B were first
					// given other outgoing edges, A→D and B→C.
					hEdge1.Origin = vertex4;
					hEdge4.Origin = vertex2;


					//Change the nextPointers so the half edges form new true triangles
					hEdge2.SetNextAndNextPrev(hEdge4);
					hEdge4.SetNextAndNextPrev(hEdge6);
					hEdge6.SetNextAndNextPrev(hEdge2);

					// The resulting triangles are D→C→A in face1 (hEdge1, hEdge3, hEdge5) and
					// B→C→D in face2 (hEdge2, hEdge4, hEdge6).
					hEdge1.SetNextAndNextPrev(hEdge3);
					hEdge3.SetNextAndNextPrev(hEdge5);
					hEdge5.SetNextAndNextPrev(hEdge1);

					hEdge1.IncidentFace = face1;
					hEdge3.IncidentFace = face1;
					hEdge5.IncidentFace = face1;

					hEdge2.IncidentFace = face2;
					hEdge4.IncidentFace = face2;
					hEdge6.IncidentFace = face2;

					if (QuadTreeTriangleCentroids != null)
					{
						QuadTreeTriangleCentroids.Add(face1.QuadValue);
						QuadTreeTriangleCentroids.Add(face2.QuadValue);
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Splits the face shared by the two vertices with a new edge between them. For each
		/// vertex, rotating with Twin.Next visits its outgoing half-edges; the one lying in the
		/// shared face (the last one if several do) and its Prev give the splice points. to→from
		/// goes between the edge arriving at to and the edge leaving from. from→to goes between the
		/// edge arriving at from and the edge leaving to. FindCommonFace must find a face.
		/// </summary>
		public bool AddDiagonal(DCELVertex fromVertex, DCELVertex toVertex)
		{
			if (fromVertex == toVertex)
			{
				return false;
			}
			DCELFace currentFace = FindCommonFace(fromVertex, toVertex);
			DCELHalfEdge hEdge1 = null;
			DCELHalfEdge hEdge2 = null;
			DCELHalfEdge hEdge3 = null;
			DCELHalfEdge hEdge4 = null;
			DCELHalfEdge hFirst1 = fromVertex.IncidentEdge;
			bool tag1 = false;
			// The flag makes the loop run once before comparing against the start edge, like a
			// do-while.
			while (!tag1 || hFirst1 != fromVertex.IncidentEdge)
			{
				tag1 = true;
				if (hFirst1.IncidentFace == currentFace)
				{
					hEdge1 = hFirst1;
					hEdge2 = hFirst1.Prev;
				}
				hFirst1 = hFirst1.Twin.Next;
			}
			hFirst1 = toVertex.IncidentEdge;
			tag1 = false;
			while (!tag1 || hFirst1 != toVertex.IncidentEdge)
			{
				tag1 = true;
				if (hFirst1.IncidentFace == currentFace)
				{
					hEdge3 = hFirst1;
					hEdge4 = hFirst1.Prev;
				}
				hFirst1 = hFirst1.Twin.Next;
			}
			DCELFace newFace = null;
			// A face with hole boundaries is not split; both new half-edges stay in it.
			if (currentFace.InnerComponents.Count == 0)
			{
				newFace = new DCELFace();
				Faces.Add(newFace);
			}
			else
			{
				newFace = currentFace;
			}
			DCELHalfEdge newHalfEdge1 = new DCELHalfEdge();
			DCELHalfEdge newHalfEdge2 = new DCELHalfEdge();
			HalfEdges.Add(newHalfEdge1);
			HalfEdges.Add(newHalfEdge2);

			newHalfEdge1.Twin = newHalfEdge2;
			newHalfEdge2.Twin = newHalfEdge1;
			newHalfEdge1.Origin = toVertex;
			newHalfEdge2.Origin = fromVertex;

			newHalfEdge1.Prev = hEdge4;
			hEdge4.Next = newHalfEdge1;
			newHalfEdge1.Next = hEdge1;
			hEdge1.Prev = newHalfEdge1;

			newHalfEdge2.Prev = hEdge2;
			hEdge2.Next = newHalfEdge2;
			newHalfEdge2.Next = hEdge3;
			hEdge3.Prev = newHalfEdge2;

			newHalfEdge1.IncidentFace = currentFace;
			// The outer face keeps no outer boundary, so GetOuterFace still finds it.
			if (currentFace.OuterComponent != null)
			{
				currentFace.OuterComponent = newHalfEdge1;
			}

			newHalfEdge2.IncidentFace = newFace;
			// Every half-edge on the loop from newHalfEdge2 back to itself is moved to newFace.
			// When newFace is currentFace, this changes nothing.
			DCELHalfEdge hEdgeNew = newHalfEdge2.Next;
			if (currentFace.OuterComponent != null)
			{
				newFace.OuterComponent = newHalfEdge2;
			}
			while (hEdgeNew != newHalfEdge2)
			{
				hEdgeNew.IncidentFace = newFace;
				hEdgeNew = hEdgeNew.Next;
			}
			newFace.Dirty = true;
			currentFace.Dirty = true;
			return true;
		}

		/// <summary>
		/// Gathers the faces around vertex1 by rotating through its outgoing half-edges and keeps
		/// those that also lie around vertex2. A bounded face (one with an outer boundary) is
		/// preferred over one holding hole boundaries, such as the outer face. Returns null when
		/// the vertices share neither kind.
		/// </summary>
		public DCELFace FindCommonFace(DCELVertex vertex1, DCELVertex vertex2)
		{
			List<DCELFace> facesVertex1 = new List<DCELFace>();
			DCELHalfEdge hFirst1 = vertex1.IncidentEdge;
			bool tag1 = false;
			while (!tag1 || hFirst1 != vertex1.IncidentEdge)
			{
				tag1 = true;
				if (!facesVertex1.Contains(hFirst1.IncidentFace))
				{
					facesVertex1.Add(hFirst1.IncidentFace);
				}
				hFirst1 = hFirst1.Twin.Next;
			}

			List<DCELFace> commonFaces = new List<DCELFace>();
			hFirst1 = vertex2.IncidentEdge;
			tag1 = false;
			while (!tag1 || hFirst1 != vertex2.IncidentEdge)
			{
				tag1 = true;
				if (facesVertex1.Contains(hFirst1.IncidentFace) && !commonFaces.Contains(hFirst1.IncidentFace))
				{
					commonFaces.Add(hFirst1.IncidentFace);
				}
				hFirst1 = hFirst1.Twin.Next;
			}

			foreach (DCELFace face in commonFaces)
			{
				if (face.OuterComponent != null)
				{
					return face;
				}
			}
			foreach (DCELFace face in commonFaces)
			{
				if (face.InnerComponents.Count > 0)
				{
					return face;
				}
			}
			return null;
		}

		/// <summary>
		/// Create base points for an empty DCEL
		/// </summary>
		public void CreateFromSimplePolygon(List<Point3d> points)
		{
			List<Tuple<Point3d, object>> pointDatas = new List<Tuple<Point3d, object>>();
			foreach (Point3d point in points)
			{
				pointDatas.Add(new Tuple<Point3d, object>(point, null));
			}
			CreateFromSimplePolygon(pointDatas);
		}

		/// <summary>
		/// Adds the polygon's two faces to the existing lists without clearing them. Consecutive
		/// points within AreCloseXY are merged, a closing point equal to the first is dropped, and
		/// fewer than three remaining points build nothing. The passed list is changed in place:
		/// points are removed and the order may be reversed. The Point3d overload passes a fresh
		/// list.
		/// </summary>
		public void CreateFromSimplePolygon(List<Tuple<Point3d, object>> pointDatas)
		{
			if (pointDatas.Count == 0)
			{
				return;
			}

			Point3d firstPoint = pointDatas[0].Item1;
			if (firstPoint.AreCloseXY(pointDatas[pointDatas.Count - 1].Item1))
				pointDatas.RemoveAt(pointDatas.Count - 1);

			for (int i = 0; i < pointDatas.Count; i++)
			{
				if (i > 0)
				{
					Point3d lastPoint = pointDatas[i - 1].Item1;
					if (lastPoint.AreCloseXY(pointDatas[i].Item1))
					{
						pointDatas.RemoveAt(i);
						// After a removal, i is stepped back so that the point that moved into
						// slot i is compared with the same predecessor.
						i--;
					}
				}
			}

			if (pointDatas.Count < 3)
			{
				return;
			}

			//find highest Point
			int currentHighest = 0;
			double base_y = pointDatas[0].Item1.Y;
			for (int i = 1; i < pointDatas.Count; i++)
			{
				if (base_y < pointDatas[i].Item1.Y)
				{
					currentHighest = i;
					base_y = pointDatas[i].Item1.Y;
				}
			}

			Point3d compareArea1 = pointDatas[(currentHighest - 1 + pointDatas.Count) % pointDatas.Count].Item1;
			Point3d compareArea2 = pointDatas[(currentHighest) % pointDatas.Count].Item1;
			Point3d compareArea3 = pointDatas[(currentHighest + 1) % pointDatas.Count].Item1;

			bool isClosed = false;
			// With a flat top, going left to right along it means clockwise order with Y up;
			// otherwise RightOf decides from the turn at the top corner. Reversing in either case
			// gives the one winding that the loops below are built for.
			if (compareArea1.Y == compareArea2.Y && compareArea2.Y == compareArea3.Y)
			{
				isClosed = pointDatas[(currentHighest - 1 + pointDatas.Count) % pointDatas.Count].Item1.X < pointDatas[(currentHighest + 1) % pointDatas.Count].Item1.X;
			}
			else
			{
				isClosed = Predicates.RightOf(compareArea1, compareArea2, compareArea3);
			}

			if (isClosed)
			{
				pointDatas.Reverse();
			}

			// hEdgesFace1 lies in face2, the bounded interior, and edge i runs from point i to
			// i+1. hEdgesFace2 lies in face1, the outer face, and runs the other way.
			List<DCELHalfEdge> hEdgesFace1 = new List<DCELHalfEdge>();
			List<DCELHalfEdge> hEdgesFace2 = new List<DCELHalfEdge>();

			DCELFace face1 = new DCELFace();
			DCELFace face2 = new DCELFace();
			this.Faces.Add(face1);
			this.Faces.Add(face2);

			for (int i = 0; i < pointDatas.Count; i++)
			{
				DCELHalfEdge hEdge1Face1 = new DCELHalfEdge();
				hEdge1Face1.IncidentFace = face2;
				hEdgesFace1.Add(hEdge1Face1);
				this.HalfEdges.Add(hEdge1Face1);

				DCELHalfEdge hEdge2Face1 = new DCELHalfEdge();
				hEdge2Face1.IncidentFace = face1;
				hEdgesFace2.Add(hEdge2Face1);
				this.HalfEdges.Add(hEdge2Face1);

				hEdge1Face1.SetTwinAndTwinsTwin(hEdge2Face1);
			}

			// face1 gets only a hole boundary and no outer one, which is how GetOuterFace and
			// FindCommonFace recognise the outer face.
			face1.InnerComponents.Add(hEdgesFace2[0]);
			face2.OuterComponent = hEdgesFace1[0];

			// The interior loop links forward and the outer loop backward, so each runs around its
			// own face.
			for (int i = 0; i < pointDatas.Count; i++)
			{
				hEdgesFace1[i].SetNextAndNextPrev(hEdgesFace1[(i + 1) % pointDatas.Count]);
				hEdgesFace2[(i + 1) % pointDatas.Count].SetNextAndNextPrev(hEdgesFace2[i]);
			}

			// Vertex i starts interior edge i and outer edge i-1, which runs from i to i-1. For
			// vertex 0 the modulo picks the last outer edge.
			for (int i = 0; i < pointDatas.Count; i++)
			{
				DCELVertex vertex = new DCELVertex();
				vertex.Point = pointDatas[i].Item1;
				vertex.Data = pointDatas[i].Item2;
				this.AddVertex(vertex);
				hEdgesFace1[i].Origin = vertex;
				vertex.IncidentEdge = hEdgesFace1[i];
				hEdgesFace2[(i - 1 + pointDatas.Count) % pointDatas.Count].Origin = vertex;
			}
		}
	}
}
