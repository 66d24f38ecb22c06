using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;


namespace BelleRex.Geometry.Operation.Search.Quadtree
{
    /// <summary>
    /// Contains all QuadTree itens and provides a constructor, update and query mechanisms to search a collection of
    /// XyzPoint.
    /// </summary>
    public class QuadTreeManager
    {
        #region construction and destruction

        /// <summary>
        /// Initializes an empty instance of the QuadTreeManager class.
        /// </summary>
        public QuadTreeManager()
        {
			// The cell capacity and merge settings are passed to each cell when it is created, so
			// changing these properties later affects only cells built afterwards. The tolerance
			// is read from ActiveTolerance once, here.
			MaxNumberOfValuesInOneCell = 10;
            Collector = new SearchCollector();
			MergeEqualValues = true;
			MergeEqualTolerance = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
        }

        /// <summary>
        /// Initializes an instance of QuadTreeManager class by specifying the number of data items to be stored in each leaf cell
        /// </summary>
        /// <param name="maxNumberOfValuesInOneCell">Maximum number of data items</param>
        public QuadTreeManager(int maxNumberOfValuesInOneCell)
        {
            MaxNumberOfValuesInOneCell = maxNumberOfValuesInOneCell;
            Collector = new SearchCollector();
            MergeEqualValues = true;
            MergeEqualTolerance = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
        }

        #endregion

        #region attributes and properties

        /// <summary>
        /// RootCell represents a node of the QuadTree that contains all data items.
        /// </summary>
        private QuadCell _RootCell;
        /// <summary>
        /// Null until the first accepted point is inserted, and again after Clear. Values only
        /// queued by Add are not in it yet.
        /// </summary>
        public QuadCell RootCell
        {
            get { return _RootCell; }
        }

        /// <summary>
        /// MaxNumberOfValuesInOneCell is the maximum number of data item if a leaf cell of QuadTree.  
        /// </summary>
        public int MaxNumberOfValuesInOneCell { get; set; }


        /// <summary>
        /// Merges quad values when they are almost in the same point.
        /// </summary>
        public bool MergeEqualValues { get; set; }


        /// <summary>
        /// Specify the tolerance to merge values.
        /// </summary>
        public double MergeEqualTolerance { get; set; }


        /// <summary>
        /// A collector is an utility class used to perform a spatial search.
        /// When called it collects the results of the search.
        /// </summary>
        public SearchCollector Collector { get; set; }


        /// <summary>
        /// Stack of items to be added to the QuadTree in order to allow faster updates.
        /// </summary>
        private Stack<QuadValue> _QuadValueStack = new Stack<QuadValue>();

        #endregion


        #region methods

        /// <summary>
        /// Add several data items to the QuadTree.
        /// </summary>
        /// <param name="quadValues">List of data items to be added to QuadTree.</param>
        public void Add(List<QuadValue> quadValues)
        {
            for (int i = 0; i < quadValues.Count; ++i)
            {
                Add(quadValues[i]);
            }
        }


        /// <summary>
        /// Add a data item to the QuadTree.        
        /// </summary>
        /// <param name="quadValue">Data item.</param>
        public void Add(QuadValue quadValue)
        {
            // Only queues the value; the tree is not touched until Update or a Query runs. Because
            // the queue is a stack, values are inserted in reverse order of adding.
            _QuadValueStack.Push(quadValue);
        }


		internal void AddQuadValue(QuadValue quadValue)
		{	
            // Rejected points are dropped without notice. An infinite coordinate could never fall
            // inside a finite root, so the growth loop below would not end.
            if (quadValue.Point.IsNan() ||
                quadValue.Point.IsUndefined() ||
                double.IsInfinity(quadValue.Point.X) ||
                double.IsInfinity(quadValue.Point.Y) ||
                double.IsInfinity(quadValue.Point.Z))
            {
                return;
            }

            // The first root is a 2 by 2 box centered on the first point, e.g. point (5, 3) gives
            // (4, 2) to (6, 4).
            if (_RootCell == null)
			{
                BoundingBox2d area = new BoundingBox2d(new Math.Point3d(quadValue.Point.X + 1.0, quadValue.Point.Y + 1.0),
                                                     new Math.Point3d(quadValue.Point.X - 1.0, quadValue.Point.Y - 1.0));
				_RootCell = new QuadCell(area, MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
			}
			
			// Each pass doubles the root's width and height around one of its corners, keeping the
			// old root as one quadrant, until the point falls inside.
			while (! _RootCell.Area.IsPointInside(quadValue.Point))
			{
				Vector3d dirPoint = quadValue.Point - _RootCell.Area.CenterPoint;
				
				Point3d upperRightCorner = _RootCell.Area.UpperRightCorner;

				Point3d upperLeftCorner = _RootCell.Area.UpperRightCorner;
                upperLeftCorner.X -= _RootCell.Area.SizeX;
				
				Point3d lowerLeftCorner = _RootCell.Area.LowerLeftCorner;

				Point3d lowerRightCorner = _RootCell.Area.LowerLeftCorner;
                lowerRightCorner.X += _RootCell.Area.SizeX;
				
				Point3d center = _RootCell.Area.CenterPoint;

				Angle angle = dirPoint.AngleOnUnitCircleXY();
                Point3d signalizePoint;

                // The direction from the center to the point picks the corner that becomes the new
                // center. An angle of exactly 90, 180 or 270 degrees goes to the next quadrant
                // counterclockwise.
                if (angle.InDegrees >= 0 && angle.InDegrees < 90)
                {
                    signalizePoint = upperRightCorner;
                }
                else if (angle.InDegrees >= 90 && angle.InDegrees < 180)
                {
                    signalizePoint = upperLeftCorner;
                }
                else if (angle.InDegrees >= 180 && angle.InDegrees < 270)
                {
                    signalizePoint = lowerLeftCorner;
                }
                else
                {
                    signalizePoint = lowerRightCorner;
                }

                Point3d centerNewArea1 = signalizePoint;
                Point3d centerNewArea2 = signalizePoint;
                Point3d centerNewArea3 = signalizePoint;
                Point3d centerNewArea4 = signalizePoint;

                // Corners of the new root: centerNewArea1 is top-left and centerNewArea2 is
                // bottom-right, each one old size away from the chosen corner. E.g. with root (4,
                // 2)-(6, 4) and a point at (10, 10), the corner (6, 4) gives a new root (4, 2)-(8,
                // 6).
                centerNewArea1.X -= _RootCell.Area.SizeX;
                centerNewArea1.Y += _RootCell.Area.SizeY;

                centerNewArea3.X += _RootCell.Area.SizeX;
                centerNewArea3.Y += _RootCell.Area.SizeY;

                centerNewArea2.X += _RootCell.Area.SizeX;
                centerNewArea2.Y -= _RootCell.Area.SizeY;

                centerNewArea4.X -= _RootCell.Area.SizeX;
                centerNewArea4.Y -= _RootCell.Area.SizeY;

                QuadCell northWest;
                QuadCell southWest;
                QuadCell southEast;
                QuadCell northEast;

                // The old root keeps its subtree and becomes the quadrant opposite the growth
                // direction. The other three quadrants are new empty cells that share the chosen
                // corner.
                if (angle.InDegrees >= 0 && angle.InDegrees < 90)
                {
                    southWest = _RootCell;

                    _RootCell = new QuadCell(new BoundingBox2d(centerNewArea1, centerNewArea2), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);

                    southWest.Parent = _RootCell;

                    northEast = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea3), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    northWest = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea1), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    southEast = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea2), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);

                }
                else if (angle.InDegrees >= 90 && angle.InDegrees < 180)
                {
                    southEast = _RootCell;

                    _RootCell = new QuadCell(new BoundingBox2d(centerNewArea1, centerNewArea2), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);

                    southEast.Parent = _RootCell;

                    northEast = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea3), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    northWest = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea1), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    southWest = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea4), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                }
                else if (angle.InDegrees >= 180 && angle.InDegrees < 270)
                {
                    northEast = _RootCell;

                    _RootCell = new QuadCell(new BoundingBox2d(centerNewArea1, centerNewArea2), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);

                    northEast.Parent = _RootCell;

                    northWest = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea1), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    southWest = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea4), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    southEast = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea2), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                }
                else
                {
                    northWest = _RootCell;

                    _RootCell = new QuadCell(new BoundingBox2d(centerNewArea1, centerNewArea2), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);

                    northWest.Parent = _RootCell;

                    northEast = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea3), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    southWest = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea4), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                    southEast = new QuadCell(_RootCell, new BoundingBox2d(signalizePoint, centerNewArea2), MaxNumberOfValuesInOneCell, MergeEqualValues, MergeEqualTolerance);
                }
				_RootCell.NorthEast = northEast;
				_RootCell.NorthWest = northWest;
				_RootCell.SouthEast = southEast;
				_RootCell.SouthWest = southWest;
				// The new root now has children, and the old subtree sits one level lower, so the
				// depth is updated.
				_RootCell.IsLeaf = false;
				_RootCell.UpdateDepth();
			}

            if (_RootCell.Area.IsPointInside(quadValue.Point))
            {
                _RootCell.AddValue(quadValue);
            }
		}


        /// <summary>
        /// Remove a specified data item from QuadTree.
        /// </summary>
        /// <param name="quadValue">Data item to be removed.</param>
		public void RemoveValue(QuadValue quadValue)
		{
			// Only stored values are removed. A value still queued by Add stays queued and is
			// inserted on the next Update.
			if (_RootCell != null)
            {
                // A value with Childrens is removed through each child only. The value itself is
                // not searched for, and its Childrens list is left unchanged.
                if (quadValue.Childrens.Count > 0)
                {
                    foreach (QuadValue quadValueChildren in quadValue.Childrens)
                    {
                        _RootCell.RemoveValue(quadValueChildren);
                    }
                }
                else
                {
                    // A single value is unlinked from its parent's Childrens only if the tree
                    // actually held it.
                    if (_RootCell.RemoveValue(quadValue))
                    {
                        if (quadValue.QuadReference != null)
                        {
                            quadValue.QuadReference.Childrens.Remove(quadValue);
                        }
                    }
                }
            }
		}


        /// <summary>
        /// Perform a spatial search on the specified collector or on the collector specified by the property Collector.
        /// </summary>
        /// <param name="collector">Collector used to perform a spatial search.</param>
        /// <remarks>
        /// If the method SearchCollector.AddSearchArea is not specified, a global search will be perfomed, that is,
        /// will collect all data items.</remarks>
        public void Query(SearchCollector collector)
        {
            // Pending values are flushed first so the search sees everything added so far. This
            // overload does not clear the collector, so earlier results stay in it.
            if (_QuadValueStack.Count > 0)
            {
                Update();
            }

			if (_RootCell != null)
            {
                collector.Collect(_RootCell);
            }
        }

        /// <summary>
        /// Perform a spatial search on the collector specified by the property Collector.
        /// </summary>
        /// <remarks>
        /// If the method SearchCollector.AddSearchArea is not specified, a global search will be perfomed, that is,
        /// will collect all data items.</remarks>
        public void Query()
        {
            // Earlier results in the shared Collector are discarded before searching.
            Collector.ClearAllValues();

            if (_QuadValueStack.Count > 0)
            {
                Update();
            }

            Query(Collector);
        }

        /// <summary>
        /// Update hierarchical structure of QuadTree.
        /// </summary>
        public void Update()
        {
            while (_QuadValueStack.Count > 0)
            {
                QuadValue quadValue = _QuadValueStack.Pop();
                // A value carrying Points is split into one new value per point, each referring
                // back to the source; the source itself is not inserted.
                if (quadValue.Points.Count > 0)
                {
                    foreach (Point2d point in quadValue.Points)
                    {
                        AddQuadValue(new QuadValue(point, quadValue));
                    }
                }
                else
                {
                    AddQuadValue(quadValue);
                }
            }
		}

        /// <summary>
        /// Clears all data of QuadTreeManager.
        /// </summary>
        public void Clear()
        {
            if (_RootCell != null)
            {
                _RootCell.Clear();
            }
            _RootCell = null;
            // Queued values are discarded too, so nothing added before Clear reappears on the next
            // Update.
            _QuadValueStack.Clear();
        }
        #endregion
    }
}
