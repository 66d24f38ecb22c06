namespace BelleRex.Geometry.Surface
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.Threading.Tasks;
	using BelleRex.Geometry.Curve;
	using BelleRex.Geometry.Math;
	using BelleRex.Geometry.Operation.Search;
	using Operation;

	#endregion

	/// <summary>
	/// Mesh of indexed triangles.
	/// </summary>	
	[Serializable]
	public class IndexedTriangleMesh : Surface
	{
		#region private data

		/// <summary>
		/// False to indicate the neighbours of the triangles has not been evaluated.
		/// </summary>
		private bool neighboursBuilt;

		/// <summary>
		/// [Cached]
		/// The vector normals of the points in the mesh. Each normal point is 
		/// evaluated by adding all the normals of the adjoin triangles to its points.
		/// </summary>
		private List<Vector3d> smoothNormals;

		/// <summary>
		/// The points of the mesh.
		/// </summary>
		private readonly List<MeshPoint> pointList = new List<MeshPoint>();

		/// <summary>
		/// Search structure holding the mesh points.
		/// </summary>
		private readonly SearchStructure searchStructure = new SearchStructure();

		/// <summary>
		/// The triangles of the mesh.
		/// </summary>
		private readonly List<IndexedTriangle> triangles = new List<IndexedTriangle>();

		#endregion

		#region Public

		public IndexedTriangleMesh() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexedTriangleMesh"/> class.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="indices">The indices.</param>
		/// <param name="buildNeighbours">Sets true to build neighbour relations</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public IndexedTriangleMesh(IEnumerable<Point3d> points, IEnumerable<int> indices, bool buildNeighbours = true)
		{
			if (points == null) {
				throw new ArgumentNullException("points");
			}

			if (indices == null) {
				throw new ArgumentNullException("indices");
			}

			// The indices are copied once so the count can be checked and the sequence is not
			// enumerated twice. A count that is not a multiple of three cannot form whole
			// triangles.
			List<int> indexList = indices.ToList();

			if (indexList.Count % 3 != 0) {
				throw new ArgumentOutOfRangeException("indices");
			}

			//IEnumerable of points are iterated multiple times -> convert to
			//an array and operate on this array
			Point3d[] pointArray = points.ToArray();

			// The indices are not range checked here. A value that is negative or not below the
			// number of points fails later, when the points are linked to the triangle.
			Initialize(pointArray, indexList);

			if (buildNeighbours) {
				BuildNeigbourRelations();
			}
		}

		/// <summary>
		/// Build a indexed triangle mesh from a list of triangles <paramref name="trianglePoints"/>. Points are
		/// fused to one single point if they are close enough specified by Tolerance.Epsilon.
		/// </summary>
		/// <param name="trianglePoints">The triangle points.</param>
		/// <param name="buildNeighbours">Sets true to build neighbour relations</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="trianglePoints"/> =null</exception>
		public IndexedTriangleMesh(IEnumerable<Point3d> trianglePoints, bool buildNeighbours = true)
		{
			if (trianglePoints == null) {
				throw new ArgumentNullException("trianglePoints");
			}

			//IEnumerable of points are iterated multiple times -> convert to
			//a list and operate on this list
			List<Point3d> pointList = trianglePoints.ToList();

			if (pointList.Count % 3 != 0) {
				throw new ArgumentException("Invalid number of triangle points");
			}

			// Points closer than ten times the model space epsilon are merged into one mesh point,
			// and triangles whose area is within epsilon are dropped. Because of this,
			// NumberOfTriangles can be smaller than the point count divided by three.
			if (MakeIndexed(pointList) == false) {
				throw new ArgumentException("Failed to created indexed mesh from input points");
			}

			if (buildNeighbours) {
				BuildNeigbourRelations();
			}
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source">The mesh to copy from.</param>
		protected IndexedTriangleMesh(IndexedTriangleMesh source)
		{
			// Points and triangles are cloned rather than shared, so transforming the copy leaves
			// the source unchanged. Each cloned triangle must point back to this mesh, because the
			// triangles read their corner points through their mesh.
			foreach (MeshPoint meshPoint in source.pointList) {
				pointList.Add((MeshPoint)meshPoint.Clone());
			}

			BoundingBox = new BoundingBox3d(source.BoundingBox);
			SetDefaultParameterRange();

			//Fill search structure
			List<SearchValue> searchValues = pointList
				.Where((o) => o.TriangleIndices.Any())
				.Select((pt) => new SearchValue(pt.Point, pt))
				.ToList();
			searchStructure.Add(searchValues);
			searchStructure.Update();

			foreach (IndexedTriangle sourceTriangle in source.triangles) {
				var triangle = (IndexedTriangle)sourceTriangle.Clone();
				triangle.Mesh = this;
				triangles.Add(triangle);
			}
		}

		/// <summary>
		/// Gets the bounding box of the indexed triangle mesh.
		/// </summary>
		public BoundingBox3d BoundingBox { get; private set; }

		/// <summary>
		/// Gets the cloud of triangle corner indices.
		/// </summary>
		public IEnumerable<int> Indices
		{
			get
			{
				var indices = new List<int>();

				foreach (IndexedTriangle triangle in triangles) {
					indices.AddRange(triangle.CornerPointIndices);
				}

				return indices;
			}
		}

		/// <summary>
		/// Gets the number of points in the Mesh.
		/// </summary>
		public int NumberOfPoints
		{
			get { return pointList.Count; }
		}

		/// <summary>
		/// Gets the number of triangles in the Mesh.
		/// </summary>
		public int NumberOfTriangles
		{
			get { return triangles.Count; }
		}

		/// <summary>
		/// Gets an enumerable set of points in the mesh. This property is thread safe.
		/// </summary>
		public IEnumerable<Point3d> Points
		{
			get
			{
				IEnumerable<Point3d> points;
				// The lock covers only the creation of the query. The Select is deferred and reads
				// pointList when the caller enumerates it, which is outside the lock.
				lock (this)
				{
					points = pointList.Select((meshPoint) => meshPoint.Point);
				}

				return points;
			}
		}

		/// <summary>
		/// Gets an enumerable to the smooth vector normals. 
		/// If no smooth normals has been calculated yet. The normals are first evaluated and cached.
		/// </summary>
		public IEnumerable<Vector3d> SmoothNormalVectors
		{
			get
			{
				// The check is repeated inside the lock so that only one thread builds the cache.
				// Another thread that passed the outer check while the list was being filled can
				// still see it partly built.
				if (smoothNormals == null)
				{
					lock (this)
					{
						if (smoothNormals != null)
						{
							return smoothNormals;
						}

						smoothNormals = new List<Vector3d>();

						foreach (MeshPoint point in pointList)
						{
							List<int> triangleIndices = point.TriangleIndices;
							var normalVector = new Vector3d();
							foreach (int triangleIndex in triangleIndices)
							{
								normalVector += triangles[triangleIndex].NormalVector;
							}

							// A point with no linked triangles sums to a zero vector before it is
							// normalized. The list keeps one entry per mesh point in point index
							// order, so it can be indexed like Points.
							normalVector.Normalize();

							smoothNormals.Add(normalVector);
						}
					}
				}

				return smoothNormals;
			}
		}

		/// <summary>
		/// Build the neighbour relations for triangles in the mesh
		/// </summary>
		public void BuildNeigbourRelations()
		{
			// With fewer than two triangles no edge can be shared, so the flag is left false and a
			// later call after more triangles are added will still build the relations.
			if (neighboursBuilt || triangles.Count < 2)
			{
				return;
			}

			var stopwatch = new Stopwatch();
			stopwatch.Start();

			// Each triangle only fills its own edges with no neighbour yet, and also writes the
			// matching edge of the neighbour it finds. Several tasks may therefore set the same
			// shared edge at once; both write the same pair of indices, so the result does not
			// depend on which task runs first.
			Parallel.For(0, triangles.Count,
			             index =>
			             	{
			             		IndexedTriangle triangle = triangles[index];
			             		for (int edgeIndex = 0; edgeIndex < 3; edgeIndex++)
			             		{
			             			if (triangle.GetNeighbourIndex(edgeIndex) >= 0)
			             			{
			             				continue;
			             			}

			             			int point1 = triangle[edgeIndex];
			             			int point2 = triangle[(edgeIndex + 1) % 3];

			             			MeshPoint meshPoint = pointList[point1];

			             			// Only the triangles linked to the edge's first point are
			             			// scanned, so the neighbour search is bounded by the point's
			             			// valence rather than by the triangle count.
			             			List<int> adjacentTriangleIndices = meshPoint.TriangleIndices;
			             			foreach (int adjacentTIndex in adjacentTriangleIndices)
			             			{
			             				IndexedTriangle adjacentT = triangles[adjacentTIndex];
			             				if (ReferenceEquals(adjacentT, triangle))
			             				{
			             					continue;
			             				}

			             				// The neighbour edge index follows the corner order of the
			             				// adjacent triangle: corners 0-1 are edge 0, 1-2 are edge
			             				// 1 and 2-0 are edge 2. A match in either direction
			             				// counts, so a neighbour with opposite winding is linked
			             				// as well.
			             				if (point1 == adjacentT[0])
			             				{
			             					if (point2 == adjacentT[1])
			             					{
			             						triangle.SetNeighbour(edgeIndex, adjacentTIndex);
			             						adjacentT.SetNeighbour(0, index);
			             					}
			             					else if (point2 == adjacentT[2])
			             					{
			             						triangle.SetNeighbour(edgeIndex, adjacentTIndex);
			             						adjacentT.SetNeighbour(2, index);
			             					}
			             				}

			             				else if (point1 == adjacentT[1])
			             				{
			             					if (point2 == adjacentT[0])
			             					{
			             						triangle.SetNeighbour(edgeIndex, adjacentTIndex);
			             						adjacentT.SetNeighbour(0, index);
			             					}
			             					else if (point2 == adjacentT[2])
			             					{
			             						triangle.SetNeighbour(edgeIndex, adjacentTIndex);
			             						adjacentT.SetNeighbour(1, index);
			             					}
			             				}

			             				else if (point1 == adjacentT[2])
			             				{
			             					if (point2 == adjacentT[0])
			             					{
			             						triangle.SetNeighbour(edgeIndex, adjacentTIndex);
			             						adjacentT.SetNeighbour(2, index);
			             					}
			             					else if (point2 == adjacentT[1])
			             					{
			             						triangle.SetNeighbour(edgeIndex, adjacentTIndex);
			             						adjacentT.SetNeighbour(1, index);
			             					}
			             				}
			             			}
			             		}
			             	});

			// The flag is set only after the whole pass, so calling this a second time returns at
			// once and never relinks triangles.
			neighboursBuilt = true;
			stopwatch.Stop();
			Trace.WriteLine(string.Format("Building neighbour relations for {0} triangles took {1} ms", triangles.Count,
			                              stopwatch.ElapsedMilliseconds));
		}

		/// <summary>
		/// The mesh is evaluated as a height field over XY: u and v are the X and Y of a point,
		/// the range is the XY extent of the bounding box.
		/// </summary>
		public override void SetDefaultParameterRange()
		{
			paramRange2d = new ParameterRange2d(BoundingBox.LowerLeftCorner.X, BoundingBox.UpperRightCorner.X,
			                                    BoundingBox.LowerLeftCorner.Y, BoundingBox.UpperRightCorner.Y);
		}

		/// <summary>
		/// The point of the mesh above or below (u, v) along Z, or Point3d.Undefined off the mesh.
		/// </summary>
		public override Point3d Position(double u, double v)
		{
			var point = new Point3d(u, v, 0.0);
			IndexedTriangle triangle = GetTriangleAt(point);
			return triangle == null ? Point3d.Undefined : triangle.Project(point, Vector3d.Zaxis);
		}

		/// <summary>
		/// The slope of the hit triangle along X.
		/// </summary>
		public override Vector3d TangentU(double u, double v)
		{
			Vector3d normal = Normal(u, v);
			if (normal.IsUndefined() || normal.Z == 0.0)
			{
				return Vector3d.Undefined;
			}
			return new Vector3d(1.0, 0.0, -normal.X / normal.Z);
		}

		/// <summary>
		/// The slope of the hit triangle along Y.
		/// </summary>
		public override Vector3d TangentV(double u, double v)
		{
			Vector3d normal = Normal(u, v);
			if (normal.IsUndefined() || normal.Z == 0.0)
			{
				return Vector3d.Undefined;
			}
			return new Vector3d(0.0, 1.0, -normal.Y / normal.Z);
		}

		public override Vector3d Normal(double u, double v)
		{
			IndexedTriangle triangle = GetTriangleAt(new Point3d(u, v, 0.0));
			return triangle == null ? Vector3d.Undefined : triangle.NormalVector;
		}

		/// <summary>
		/// A new mesh with every point moved along its smooth normal.
		/// </summary>
		public override Surface Offset(double offsetDistance)
		{
			List<Vector3d> normals = SmoothNormalVectors.ToList();
			List<Point3d> points = Points.Select((point, index) => point + offsetDistance * normals[index]).ToList();
			return new IndexedTriangleMesh(points, Indices, neighboursBuilt);
		}

		private IndexedTriangle GetTriangleAt(Point3d point)
		{
			int triangleIndex;
			bool inside;
			IndexedTriangle triangle = GetClosestTriangle(point, out triangleIndex, out inside);
			return inside ? triangle : null;
		}

		/// <summary>
		/// Makes a copy of the current surface.
		/// </summary>
		/// <returns>Copy of the current surface.</returns>
		public override Surface Copy()
		{
			return new IndexedTriangleMesh(this);
		}

		/// <summary>
		/// Get the closest triangle to the specified point. The actual triangle to the closest
		/// mesh point may not always contain the input point, so the actually hit triangle may be
		/// another triangle.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="foundTriangleIndex">Index of the found triangle, ie, the final triangle that was hit.</param>
		/// <param name="isInsideFoundTriangle">True if the final hit triangle contains the input point.</param>
		/// <returns></returns>
		public IndexedTriangle GetClosestTriangle(Point3d point, out int foundTriangleIndex,
		                                          out bool isInsideFoundTriangle)
		{
			return GetClosestTriangle(point, out foundTriangleIndex, out isInsideFoundTriangle, Vector3d.Zaxis);
		}

		/// <summary>
		/// Return the closest triangle given a point close to the mesh and a projection direction. The mesh points
		/// are resolved from the search structure, and the initial hit triangle is a triangle that contains the closest mesh point.
		/// If this startup triangle does not project the input point onto it, we search the triangles connected to the mesh point
		/// until we probably can return the true hit triangle.
		/// </summary>
		/// <param name="point"></param>
		/// <param name="foundTriangleIndex">Index of the found triangle, ie, the final triangle that was hit. -1 if input triangle was not found.</param>
		/// <param name="isInsideFoundTriangle">True if the final hit triangle contains the input point.</param>
		/// <param name="projectionDir"></param>
		/// <returns>Triangle that was closest to the point in the mesh (calculated ortographically in the XY-Plane), otherwise null</returns>
		public IndexedTriangle GetClosestTriangle(Point3d point, out int foundTriangleIndex, out bool isInsideFoundTriangle, Vector3d projectionDir)
		{
			//Initialize to not found
			foundTriangleIndex = -1;
			isInsideFoundTriangle = false;

			//Get the closest mesh point
			MeshPoint startupMeshPoint = GetClosestMeshPoint(point);
			if (startupMeshPoint == null)
			{
				return null;
			}

			//Fast return if the start up mesh point references no triangles
			if (startupMeshPoint.TriangleIndices == null)
			{
				return null;
			}

			//Search all triangles that the point contains
			foreach (int triangleIndex in startupMeshPoint.TriangleIndices)
			{
				IndexedTriangle closeTriangle = GetTriangleByIndex(triangleIndex);
				PointInsidePolygon.Codes code = closeTriangle.ClassifyPoint(point, projectionDir);
				if (code != PointInsidePolygon.Codes.Outside)
				{
					foundTriangleIndex = triangleIndex;
					isInsideFoundTriangle = true;
					return closeTriangle;
				}
			}

			// The walk runs in XY. Both ends are flattened, so the segment goes from the query
			// point to the nearest vertex, ignoring heights.
			Point3d point1 = new Point3d(point);
			Point3d point2 = new Point3d(startupMeshPoint.Point);
			point1.ProjectOntoXY();
			point2.ProjectOntoXY();
			var pointVertexSegment = new Line2d(point1, point2);

			//Search all the triangles this mesh point is attached to.
			//Find the first triangle where the opposite edge intersects the input segment
			//and connects to a triangle. Switch to that triangle as search triangle
			//This is a recursive search, as all triangles we switch to, will likely be the result
			//also here.
			foreach (int triangleIndex in startupMeshPoint.TriangleIndices)
			{
				IndexedTriangle triangle = GetTriangleByIndex(triangleIndex);

				//Opposite point not found, check next
				int oppositePointIndex = triangle.GetOppositeEdgeIndex(startupMeshPoint.PointIndex);
				if (oppositePointIndex == -1)
				{
					continue;
				}

				//Get opposite edge and check for intersection
				Line2d line = triangle.GetEdgeXY(oppositePointIndex);
				CurveCurveIntersectResult result = line.Intersect(pointVertexSegment);
				if (result == null || result.HasIntersectionPoints() == false)
				{
					continue;
				}


				//Intersection found 
				int neighbourIndex = triangle.GetNeighbourIndex(oppositePointIndex);

				//Neighbour not found, point is probably outside Mesh -> check next
				if (neighbourIndex < 0)
				{
					continue;
				}

				int oppositeNeighbourIndex = triangle.GetNeighbourEdgeIndex(oppositePointIndex);

				return SearchTriangleByEdgeIntersection(neighbourIndex, oppositeNeighbourIndex, pointVertexSegment,
				                                        projectionDir, out foundTriangleIndex, out isInsideFoundTriangle);
			}

			//No triangle from the point was suitable, return first anyway
			foundTriangleIndex = startupMeshPoint.TriangleIndices.First();
			return GetTriangleByIndex(foundTriangleIndex); 
		}

		/// <summary>
		/// Gets the triangle index of the triangle that is connected by a intersected edge in the mesh. This edge, 
		/// <paramref name="intersectedEdgeIndex"/>, has to be intersected by the pointVertexSegment. 
		/// 
		/// The found triangle will be the actual hit triangle, it may not always be the same triangle as 
		/// the searched triangle in the Mesh.
		/// </summary>
		/// <param name="triangleIndex">Index of the triangle to start search from.</param>
		/// <param name="intersectedEdgeIndex">Index of the edge of the start triangle that is intersected by the vertex</param>
		/// <param name="pointVertexSegment">vertex as line starting at point to intersect triangles with.</param>
		/// <param name="projectionDir"></param>
		/// <param name="foundTriangleIndex">The found triangle index or -1 if search failed. </param>
		/// <param name="isInsideFoundTriangle">True if the found triangle actually contains the input point, false if the hit was a partial hit.</param>
		/// <returns></returns>
		private IndexedTriangle SearchTriangleByEdgeIntersection(int triangleIndex, int intersectedEdgeIndex, Line2d pointVertexSegment, 
			Vector3d projectionDir, out int foundTriangleIndex, out bool isInsideFoundTriangle)
		{
			//Initialize to not found
			foundTriangleIndex = -1;
			isInsideFoundTriangle = false;

			IndexedTriangle triangle = GetTriangleByIndex(triangleIndex);
			if (triangle == null)
			{
				return null;
			}

			//Classify point in current triangle. If point is classified inside or on 
			//boundary, we found our target triangle.
			Point3d point = pointVertexSegment.P1;
			PointInsidePolygon.Codes code = triangle.ClassifyPoint(point, projectionDir);
			if (code != PointInsidePolygon.Codes.Outside)
			{
				foundTriangleIndex	= triangleIndex;
				isInsideFoundTriangle = true;
				return triangle;
			}

			//save the search triangle as already searched
			var searchedTriangleIndices = new List<int> {triangleIndex};

			bool found = false;
			while (found == false) 
			{
				bool intersection = false;
				for (int index = 0; index < 3; index++)
				{
					//Dont intersect with the intersected edge (we are already there)
					if (index == intersectedEdgeIndex)
					{
						continue;
					}

					Line2d edge = triangle.GetEdgeXY(index);
					CurveCurveIntersectResult result = edge.Intersect(pointVertexSegment);
					if (result == null || result.HasIntersectionPoints() == false)
					{
						continue;
					}

					//We only accept intersections NOT in the end 
					//of the pointVertexSegment
					Point3d intersectionPoint = result.IntersectPoints.First().Point;
					// An intersection at the far end of the segment is where the previous step
					// left off and is not a new exit edge.
					if (intersectionPoint.IsEqualXY(pointVertexSegment.P2))
					{
						continue;
					}

					//Found at least one intersecting edge, stop checking current triangle
					intersection = true;

					//Intersection found, update new intersect neighbour
					intersectedEdgeIndex = triangle.GetNeighbourEdgeIndex(index);
					// A boundary edge yields a negative neighbour index, so the lookup below
					// returns null and the search ends with no result.
					triangleIndex = triangle.GetNeighbourIndex(index);

					//Already searched triangle, stop searching
					if (searchedTriangleIndices.Contains(triangleIndex))
					{
						found = true;
						break;
					}

					triangle = GetTriangleByIndex(triangleIndex);
					if (triangle == null)
					{
						return null;
					}

					//Classify point in current triangle. If point is classified inside or on 
					//boundary, we found our target triangle.
					code = triangle.ClassifyPoint(point, projectionDir);
					if (code != PointInsidePolygon.Codes.Outside)
					{
						foundTriangleIndex	= triangleIndex;
						isInsideFoundTriangle = true;
						return triangle;
					}

					searchedTriangleIndices.Add(triangleIndex);
					// The segment is cut short at the exit point. Later edge tests then only
					// consider the part still between the query point and the current triangle,
					// and the point of entry becomes the end that gets ignored.
					Point3d oppositePoint = new Point3d(result.IntersectPoints.First().Point);
					oppositePoint.ProjectOntoXY();
					pointVertexSegment.P2 = oppositePoint;

					//goto next trianlge				
					break;
				}

				//No intersection with current triangle, stop
				if (intersection == false)
				{
					found = true;
				}
			}

			// Reaching here means the walk ended without a triangle containing the point, so both
			// out values keep their not-found defaults.
			return null;
		}

		/// <summary>
		/// Gets the position of a mesh point at a specified <paramref name="pointIndex"/>.
		/// </summary>
		/// <param name="pointIndex">Zero based index of the point, 0 &lt;= pointIndex &lt; <see cref="NumberOfPoints"/>.</param>
		/// <returns></returns>
		public Point3d GetPointByIndex(int pointIndex)
		{
			// Unlike the triangle index methods, an out of range index does not throw here; it
			// returns Point3d.Undefined.
			if (pointIndex < 0 || pointIndex >= NumberOfPoints)
			{
				return Point3d.Undefined;
			}

			return pointList[pointIndex].Point;
		}

		/// <summary>
		/// Get the triangle by the specified <paramref name="triangleIndex"/>.
		/// 
		/// </summary>
		/// <param name="triangleIndex"></param>
		/// <returns>The triangle at the specified index or null if index is out of range. 
		/// <see cref="NumberOfTriangles"/>.</returns>
		public IndexedTriangle GetTriangleByIndex(int triangleIndex)
		{
			if (triangleIndex < 0 || triangleIndex >= triangles.Count)
			{
				return null;
			}

			return triangles[triangleIndex];
		}

		/// <summary>
		/// Gets the triangle indices for all the triangles that reference the mesh point at
		/// the specified <paramref name="pointIndex"/>.
		/// </summary>
		/// <param name="pointIndex">Zero based index of the point, 0 &lt;= pointIndex &lt; <see cref="NumberOfPoints"/>.</param>
		/// <returns>The triangle indices for the triangles that reference the point at the specified point index.</returns>
		/// <exception cref="ArgumentOutOfRangeException"> if point index is out of range.</exception>
		public IEnumerable<int> GetTriangleIndicesAtPoint(int pointIndex)
		{
			if (pointIndex < 0 || pointIndex >= NumberOfPoints)
			{
				throw new ArgumentOutOfRangeException("pointIndex");
			}

			return pointList[pointIndex].TriangleIndices;
		}

		/// <summary>
		/// Gets a set of triangles that reference the mesh point with the specified <paramref name="pointIndex"/>.
		/// </summary>
		/// <param name="pointIndex">Zero based index of the point, 0 &lt;= pointIndex &lt; <see cref="NumberOfPoints"/>.</param>
		/// <returns>Triangles adjacent to the mesh point at the specified point index.</returns>
		/// <exception cref="ArgumentOutOfRangeException">if point index is out of range.</exception>
		public IEnumerable<IndexedTriangle> GetTrianglesAtPoint(int pointIndex)
		{
			if (pointIndex < 0 || pointIndex >= NumberOfPoints)
			{
				throw new ArgumentOutOfRangeException("pointIndex");
			}

			List<int> adjacentTriangleIndices = pointList[pointIndex].TriangleIndices;
			return adjacentTriangleIndices.Select((index) => triangles[index]);
		}

		/// <summary>
		/// Intersect the plane with the mesh, return the intersection points.
		/// </summary>
		/// <param name="plane"></param>
		/// <param name="planeYAxis"></param>
		/// <param name="seedPoint"></param>
		/// <returns></returns>
		public IEnumerable<Point3d> Intersect(Plane plane, Vector3d planeYAxis, Point3d seedPoint)
		{
			var intersector = new TriangleMeshIntersector(this);
			return intersector.Intersect(plane, planeYAxis, seedPoint);
		}

		/// <summary>
		/// Transform the mesh by the specified <paramref name="transform"/>.
		/// </summary>
		/// <param name="transform"></param>
		public override void Transform(Matrix3d transform)
		{
			var stopWatch = new Stopwatch();
			stopWatch.Start();

			//Transform and update all 
			lock (this)
			{
				// Transform all points
				Parallel.ForEach(pointList, point => point.Point = transform * point.Point);

				//Dirty all normal in the triangles (remove cached value)
				Parallel.ForEach(triangles, triangle => triangle.DirtyNormal());
				smoothNormals = null;

				//Update boundingbox
				BoundingBox = new BoundingBox3d(pointList.Select((o) => o.Point));
				SetDefaultParameterRange();

				//Clear all search values
				searchStructure.Clear();

				//Update search values
				List<SearchValue> searchValues = pointList
						.Where((o) => o.TriangleIndices.Any())
						.Select((pt) => new SearchValue(pt.Point, pt))
						.ToList();
				searchStructure.Add(searchValues);
				searchStructure.Update();
			}
			stopWatch.Stop();
			Trace.WriteLine(string.Format("Mesh transform with {0} points took {1} ms", pointList.Count, stopWatch.ElapsedMilliseconds));
		}

		#endregion

		#region Protected

		/// <summary>
		/// Gets the closest point based on initial <paramref name="point"/>.
		/// The search algorithm searches a rectangle around the initial point on given base plane
		/// until it found any points. The the closest point is evaluated from the set of found
		/// points.
		/// </summary>
		/// <param name="point"></param>
		/// <returns>Closest mesh point to the initiated point, or null if no mesh point can be found.</returns>
		protected MeshPoint GetClosestMeshPoint(Point3d point)
		{
			var collector = new SearchCollector();
			collector.AddNearestSelectionType(typeof (MeshPoint));
			collector.SetTypeNearest(SearchCollector.QueryTypeNearest.NearestInRectangle);

			var searchArea = new BoundingBox3d(point);
			// The search box is grown by a fixed 50 around the point in model units, so a query
			// point further than that from every mesh point returns null.
			searchArea.Grow(50);

			collector.SetSelectionArea(searchArea);
			searchStructure.Query(collector);

			if (collector.NearestValues.Count == 0)
			{
				return null;
			}

			SearchValue searchValue = collector.NearestValues.First().Value;
			// The first nearest hit is used. With points merged at build time, each search value
			// holds one MeshPoint.
			var meshPoint = searchValue.References.FirstOrDefault() as MeshPoint;

			return meshPoint;
		}

		/// <summary>
		/// Traverses each point in <paramref name="pointIndices"/> and links this point to
		/// the triangle at <paramref name="triangleIndex"/>.
		/// </summary>
		/// <param name="pointArray"></param>
		/// <param name="pointIndices"></param>
		/// <param name="triangleIndex"></param>
		private static void LinkPointsToTriangle(IList<MeshPoint> pointArray, IEnumerable<int> pointIndices,
		                                         int triangleIndex)
		{
			foreach (int pointIndex in pointIndices)
			{
				MeshPoint meshPoint = pointArray[pointIndex];
				meshPoint.TriangleIndices.Add(triangleIndex);
			}
		}

		/// <summary>
		/// Initialize the mesh with a set of points that are part of an indexed triangle mesh.
		/// The <paramref name="indexList"/> references point indices in the <paramref name="pointArray"/>.
		/// There are a total of 3 * N indices where N is the total number of triangles in the mesh.
		/// </summary>
		/// <param name="pointArray"></param>
		/// <param name="indexList"></param>
		private void Initialize(Point3d[] pointArray, List<int> indexList)
		{
			var stopwatch = new Stopwatch();
			stopwatch.Start();

			BoundingBox = new BoundingBox3d(pointArray);
			SetDefaultParameterRange();

			//Add all points at first
			for (int i = 0; i < pointArray.Length; i++)
			{
				// Here PointIndex is the position in the input array. Points are not merged in
				// this path, so duplicate coordinates stay separate points and neighbour relations
				// are not formed across them.
				var indexedMeshPoint = new MeshPoint(pointArray[i]);
				indexedMeshPoint.PointIndex = i;
				pointList.Add(indexedMeshPoint);
			}

			for (int index = 0; index < indexList.Count; index += 3)
			{
				int triP0 = indexList[index];
				int triP1 = indexList[index + 1];
				int triP2 = indexList[index + 2];

				//Add a new Indexed triangle...
				var newTriangle = new IndexedTriangle(this, triP0, triP1, triP2);
				triangles.Add(newTriangle);

				//Notify the three point the triangle is linked to it
				LinkPointsToTriangle(pointList, new[] {triP0, triP1, triP2}, triangles.Count - 1);
			}

			//Fill search structure		
			List<SearchValue> searchValues = pointList
				.Where((o) => o.TriangleIndices.Any())
				.Select((pt) => new SearchValue(pt.Point, pt))
				.ToList();
			searchStructure.Add(searchValues);
			searchStructure.Update();

			stopwatch.Stop();

			Trace.WriteLine(string.Format("Creating indexed mesh with {0} points and {1} triangles took {2} ms", pointList.Count, triangles.Count, stopwatch.ElapsedMilliseconds));
		}

		/// <summary>
		/// Make this indexed triangle mesh from a list of triangles. A total of 3 x n triangle points
		/// has to be supplied. Theese are used to create n triangles.
		/// </summary>
		/// <param name="trianglePoints">List of triangle points. Must be a multiple of three.</param>
		/// <returns>True on success, otherwise false.</returns>
		private bool MakeIndexed(IList<Point3d> trianglePoints)
		{
			var stopwatch = new Stopwatch();
			stopwatch.Start();

			var collector = new SearchCollector();
			collector.AddNearestSelectionType(typeof (MeshPoint));
			collector.SetTypeNearest(SearchCollector.QueryTypeNearest.NearestInRectangle);

			//Clear point cloud and search values
			pointList.Clear();
			triangles.Clear();
			searchStructure.Clear();

			//This bounding box is generated for every input point of the input
			//list of triangle points. It is used to quickly search in the
			//point cloud if the point is unique given model space epsilon
			BoundingBox3d activeBoundingBox = new BoundingBox3d(Point3d.Undefined);
			MeshPoint newMeshPoint;
			var emptySearchValue = new SearchValue();
			var newTriangleIndex = new int[3];
			BoundingBox3d toleranceBounds = new BoundingBox3d();
			int invalidTriangleCounter = 0;


			for (int index = 0; index < trianglePoints.Count; index += 3)
			{
				for (int i = 0; i < 3; i++)
				{
					Point3d triPoint = trianglePoints[index + i];

					newTriangleIndex[i] = -1;

					//Create a box slightly larger than the point that is to be
					//searched for in the point cloud
					toleranceBounds.Set(triPoint);
					// The merge box reaches ten epsilons in each direction. For example, with
					// epsilon 1e-6, points within 1e-5 per axis of an existing point join it.
					toleranceBounds.Grow(ActiveTolerance.Tolerance.ModelSpace.Epsilon * 10);
					collector.SetSelectionArea(toleranceBounds);

					searchStructure.Query(collector);

					SearchValue foundPoint = collector.NearestValues.Count > 0 
						? collector.NearestValues.First().Value 
						: emptySearchValue;

					Point3d foundPointCoord = foundPoint.ClosestPoint;

					//If a point was found, link the new triangle to this point instead
					if (foundPointCoord.IsUndefined() == false)
					{
						newMeshPoint = foundPoint.References.FirstOrDefault() as MeshPoint;
						newTriangleIndex[i] = newMeshPoint.PointIndex;

						//Point was not found, so add it
					}
					else
					{
						//Grow the total active bounding box with the new point
						if (activeBoundingBox.IsUndefined())
						{
							activeBoundingBox.Set(triPoint);
						}
						else
						{
							activeBoundingBox.Merge(triPoint);
						}

						//Create a mesh point
						newMeshPoint = new MeshPoint(triPoint);
						newMeshPoint.PointIndex = pointList.Count;
						pointList.Add(newMeshPoint);
						newTriangleIndex[i] = newMeshPoint.PointIndex;

						//And also add it to the search list
						var searchValue = new SearchValue(newMeshPoint.Point, newMeshPoint);
						searchStructure.Add(searchValue);
						// Updating after each insert keeps later points in the same input able to
						// find this one. Without it, duplicates inside the same triangle set would
						// not be merged.
						searchStructure.Update();
					}
				}

				//End check...
				//Run over the result index, if any of them are not found, end the process	
				if (newTriangleIndex.Any((o) => o == -1))
				{
					return false;
				}

				//Point was found an triangle can be created, check if its valid first
				//If area is to small, skip it
				var triangle = new IndexedTriangle(this, newTriangleIndex[0], newTriangleIndex[1], newTriangleIndex[2]);
				// The degenerate triangle has already added its points, so they stay in pointList
				// without triangles. The rebuild below leaves them out of the search structure.
				if (System.Math.Abs(triangle.Area) > ActiveTolerance.Tolerance.ModelSpace.Epsilon)
				{
					triangles.Add(triangle);

					//Notify the three point the triangle is linked to it
					LinkPointsToTriangle(pointList, newTriangleIndex, triangles.Count - 1);
				}
				else
				{
					invalidTriangleCounter++;
				}
			}

			//Update boundingbox
			BoundingBox = activeBoundingBox;
			SetDefaultParameterRange();

			//Clear all search values
			searchStructure.Clear();

			//A lot faster to do it like this...
			List<SearchValue> searchValues = pointList
				.Where((o) => o.TriangleIndices.Any())
				.Select((pt) => new SearchValue(pt.Point, pt))
				.ToList();
			searchStructure.Add(searchValues);

			searchStructure.Update();

			stopwatch.Stop();

			Trace.WriteLine(string.Format("Mesh indexing of {0} points took {1} ms. Created mesh with {2} points and {3} triangles. {4} invalid triangles removed.", 
				trianglePoints.Count, 
				stopwatch.ElapsedMilliseconds, 
				pointList.Count, 
				triangles.Count,
				invalidTriangleCounter));

			return true;
		}

		/// <summary>
		/// Represents a single mesh point in the mesh cloud
		/// </summary>
		[Serializable]
		protected class MeshPoint : ICloneable
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="IndexedTriangleMesh.MeshPoint"/> class.
			/// </summary>
			/// <param name="point">The point.</param>
			public MeshPoint(Point3d point)
			{
				TriangleIndices = new List<int>();
				Point = point;
			}

			/// <summary>
			/// Returns a new <see cref="IndexedTriangleMesh.MeshPoint"/>, its a copy constructor.
			/// </summary>
			/// <param name="source">The source instance to copy from.</param>
			private MeshPoint(MeshPoint source)
			{
				Point = source.Point;
				PointIndex = source.PointIndex;
				// The triangle index list is copied, so changing links in a cloned mesh does not
				// alter the source mesh's points.
				TriangleIndices = new List<int>(source.TriangleIndices);
			}

			/// <summary>
			/// Gets or sets the point coordinate of this MeshPoint.
			/// </summary>
			public Point3d Point { get; set; }

			/// <summary>
			/// Gets or sets the zero based point index.
			/// </summary>
			public int PointIndex { get; set; }

			/// <summary>
			/// Gets the list of index triangles this point is attached to.
			/// </summary>
			public List<int> TriangleIndices { get; private set; }

			/// <summary>
			/// Implicit cast to a Point3d
			/// </summary>
			/// <param name="point"></param>
			/// <returns></returns>
			public static implicit operator Point3d(MeshPoint point)
			{
				if (point != null)
				{
					return point.Point;
				}

				return Point3d.Undefined;
			}

			#region ICloneable Members

			/// <summary>
			/// Makes a copy of this mesh point.
			/// </summary>
			/// <returns></returns>
			public object Clone()
			{
				return new MeshPoint(this);
			}

			#endregion
		}

		#endregion
	}
}
