/*
 * Implements one node of a point quadtree. A leaf holds values in its rectangle until their count
 * exceeds MaximumValues, then splits into four quadrants and pushes its values into them. Removal
 * climbs to an ancestor that contains the point, descends, and merges children back into a leaf
 * once their total fits again. With MergeEqualValues set, each insertion into a leaf first folds
 * together values within MergeEqualTolerance.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Math;

namespace BelleRex.Geometry.Operation.Search.Quadtree
{
	public class QuadCell
	{
		private int _Depth;

		private int _MaximumValues;

		private BoundingBox2d _Area;

		/// <summary>
		/// Non-empty only while this cell is a leaf; a split empties it and a merge refills it.
		/// </summary>
		private List<QuadValue> _Values;

		private QuadCell _Parent;

		private QuadCell _NorthEast;

		private QuadCell _NorthWest;

		private QuadCell _SouthWest;

		private QuadCell _SouthEast;

		/// <summary>
		/// Starts true; the traversal methods here read the four children only when this is false.
		/// </summary>
		private bool _IsLeaf = true;

		public int Depth
		{
			get
			{
				return _Depth;
			}
			set
			{
				_Depth = value;
			}
		}

		public int MaximumValues
		{
			get
			{
				return _MaximumValues;
			}
			set
			{
				_MaximumValues = value;
			}
		}

		public BoundingBox2d Area => _Area;

		public List<QuadValue> Values => _Values;

		public QuadCell Parent
		{
			get
			{
				return _Parent;
			}
			set
			{
				_Parent = value;
			}
		}

		public QuadCell NorthEast
		{
			get
			{
				return _NorthEast;
			}
			set
			{
				_NorthEast = value;
			}
		}

		public QuadCell NorthWest
		{
			get
			{
				return _NorthWest;
			}
			set
			{
				_NorthWest = value;
			}
		}

		public QuadCell SouthWest
		{
			get
			{
				return _SouthWest;
			}
			set
			{
				_SouthWest = value;
			}
		}

		public QuadCell SouthEast
		{
			get
			{
				return _SouthEast;
			}
			set
			{
				_SouthEast = value;
			}
		}

		public bool IsLeaf
		{
			get
			{
				return _IsLeaf;
			}
			set
			{
				_IsLeaf = value;
			}
		}

		public bool MergeEqualValues
		{
			get;
			set;
		}

		public double MergeEqualTolerance
		{
			get;
			set;
		}

		public QuadCell(BoundingBox2d area, int maximumValues, bool mergeEqualValues, double mergeEqualTolerance)
		{
			_Parent = null;
			_Area = area;
			_MaximumValues = maximumValues;
			_Values = new List<QuadValue>();
			_Depth = 0;
			MergeEqualValues = mergeEqualValues;
			MergeEqualTolerance = mergeEqualTolerance;
		}

		/// <summary>
		/// Depth is one more than the parent's, so the parent's Depth must already be right;
		/// UpdateDepth fixes a subtree after parents change.
		/// </summary>
		public QuadCell(QuadCell parent, BoundingBox2d area, int maximumValues, bool mergeEqualValues, double mergeEqualTolerance)
		{
			_Parent = parent;
			_Area = area;
			_MaximumValues = maximumValues;
			_Values = new List<QuadValue>();
			_Depth = _Parent.Depth + 1;
			MergeEqualValues = mergeEqualValues;
			MergeEqualTolerance = mergeEqualTolerance;
		}

		public int GetNumberOfValues()
		{
			if (IsLeaf)
			{
				return _Values.Count;
			}
			int num = 0;
			num += _NorthEast.GetNumberOfValues();
			num += _NorthWest.GetNumberOfValues();
			num += _SouthEast.GetNumberOfValues();
			num += _SouthWest.GetNumberOfValues();
			return num;
		}

		/// <summary>
		/// If the point lies outside this cell, the search restarts from the parent and climbs
		/// until an ancestor contains it; the root returns false in that case.
		/// </summary>
		public bool RemoveValue(QuadValue value)
		{
			bool valueFound = false;
			if (Area.IsPointInside(value.Point))
			{
				RemoveValue(value, ref valueFound);
			}
			else if (_Parent != null)
			{
				valueFound = _Parent.RemoveValue(value);
			}
			return valueFound;
		}

		/// <summary>
		/// A leaf returns true when it removed the value. An inner cell returns true only if that
		/// removal succeeded and it then merged its children, so merging stops at the first
		/// ancestor that still holds more than MaximumValues.
		/// </summary>
		private bool RemoveValue(QuadValue value, ref bool valueFound)
		{
			if (IsLeaf)
			{
				int num = _Values.IndexOf(value);
				if (num >= 0)
				{
					_Values.RemoveAt(num);
					valueFound = true;
					return true;
				}
				return false;
			}
			if (_NorthEast.Area.IsPointInside(value.Point))
			{
				return _NorthEast.RemoveValue(value, ref valueFound) && MergeChildrenCells();
			}
			if (_NorthWest.Area.IsPointInside(value.Point))
			{
				return _NorthWest.RemoveValue(value, ref valueFound) && MergeChildrenCells();
			}
			if (_SouthEast.Area.IsPointInside(value.Point))
			{
				return _SouthEast.RemoveValue(value, ref valueFound) && MergeChildrenCells();
			}
			return _SouthWest.RemoveValue(value, ref valueFound) && MergeChildrenCells();
		}

		/// <summary>
		/// Values are gathered before Clear discards the children. With a limit of 4, removing one
		/// of 5 values under this cell leaves 4, so it becomes a leaf holding them.
		/// </summary>
		private bool MergeChildrenCells()
		{
			if (!IsLeaf && GetNumberOfValues() <= _MaximumValues)
			{
				List<QuadValue> list = new List<QuadValue>();
				CollectChildrenValues(list);
				Clear();
				_Values.AddRange(list);
				return true;
			}
			return false;
		}

		/// <summary>
		/// On an inner cell this drops the whole subtree and leaves an empty leaf, because its own
		/// list is already empty.
		/// </summary>
		public void Clear()
		{
			if (IsLeaf)
			{
				_Values.Clear();
				return;
			}
			_NorthEast.Clear();
			_NorthWest.Clear();
			_SouthEast.Clear();
			_SouthWest.Clear();
			_NorthEast = null;
			_NorthWest = null;
			_SouthEast = null;
			_SouthWest = null;
			_IsLeaf = true;
		}

		/// <summary>
		/// Recomputes depths from the parent downwards, since the constructors fix depth once from
		/// the parent at that time.
		/// </summary>
		public void UpdateDepth()
		{
			_Depth = ((_Parent == null) ? 0 : (_Parent.Depth + 1));
			if (!IsLeaf)
			{
				_NorthEast.UpdateDepth();
				_NorthWest.UpdateDepth();
				_SouthEast.UpdateDepth();
				_SouthWest.UpdateDepth();
			}
		}

		public void CollectValues(List<QuadValue> quadValues, BoundingBox3d box, bool circle)
		{
			CollectValues(quadValues, new BoundingBox2d(box.UpperRightCorner, box.LowerLeftCorner), circle);
		}

		/// <summary>
		/// Appends to quadValues without clearing it. In circle mode a value matches when its XY
		/// distance from the box centre is below half the width: for box (0,0)-(10,10), the point
		/// (9,8) lies exactly 5 from (5,5) and is left out. Children are pruned by rectangle
		/// overlap.
		/// </summary>
		public void CollectValues(List<QuadValue> quadValues, BoundingBox2d quadArea, bool circle)
		{
			if (IsLeaf)
			{
				{
					foreach (QuadValue value in _Values)
					{
						if (circle)
						{
							if (quadArea.CenterPoint.DistanceXY(value.Point) < (double)quadArea.SizeX / 2.0)
							{
								quadValues.Add(value);
							}
						}
						else if (quadArea.IsPointInside(value.Point))
						{
							quadValues.Add(value);
						}
					}
					return;
				}
			}
			if (_NorthEast.Area.IsOverlapping(quadArea))
			{
				_NorthEast.CollectValues(quadValues, quadArea, circle);
			}
			if (_NorthWest.Area.IsOverlapping(quadArea))
			{
				_NorthWest.CollectValues(quadValues, quadArea, circle);
			}
			if (_SouthEast.Area.IsOverlapping(quadArea))
			{
				_SouthEast.CollectValues(quadValues, quadArea, circle);
			}
			if (_SouthWest.Area.IsOverlapping(quadArea))
			{
				_SouthWest.CollectValues(quadValues, quadArea, circle);
			}
		}

		public void CollectChildrenValues(List<QuadValue> quadValues)
		{
			if (IsLeaf)
			{
				quadValues.AddRange(_Values);
				return;
			}
			_NorthEast.CollectChildrenValues(quadValues);
			_NorthWest.CollectChildrenValues(quadValues);
			_SouthEast.CollectChildrenValues(quadValues);
			_SouthWest.CollectChildrenValues(quadValues);
		}

		/// <summary>
		/// Lists descendants only; each cell's four children come before any of their own
		/// descendants.
		/// </summary>
		public void CollectChildrenCells(List<QuadCell> cells)
		{
			if (!IsLeaf)
			{
				cells.Add(_NorthEast);
				cells.Add(_NorthWest);
				cells.Add(_SouthEast);
				cells.Add(_SouthWest);
				_NorthEast.CollectChildrenCells(cells);
				_NorthWest.CollectChildrenCells(cells);
				_SouthEast.CollectChildrenCells(cells);
				_SouthWest.CollectChildrenCells(cells);
			}
		}

		/// <summary>
		/// Unlike AddValue there is no SouthWest fallback, so this returns null when no child
		/// contains the point.
		/// </summary>
		public QuadCell FindCell(Point3d point)
		{
			if (IsLeaf)
			{
				return this;
			}
			if (_NorthEast.Area.IsPointInside(point))
			{
				return _NorthEast.FindCell(point);
			}
			if (_NorthWest.Area.IsPointInside(point))
			{
				return _NorthWest.FindCell(point);
			}
			if (_SouthEast.Area.IsPointInside(point))
			{
				return _SouthEast.FindCell(point);
			}
			if (_SouthWest.Area.IsPointInside(point))
			{
				return _SouthWest.FindCell(point);
			}
			return null;
		}

		/// <summary>
		/// An inner cell routes the value to the first child that contains its point, falling back
		/// to SouthWest.
		/// </summary>
		public void AddValue(QuadValue value)
		{
			if (IsLeaf)
			{
				_Values.Add(value);
				if (MergeEqualValues)
				{
					TryMergeEqualValues(MergeEqualTolerance);
				}
				if (_Values.Count <= _MaximumValues)
				{
					return;
				}
				// Shifting the upper-right corner left by the width gives the upper-left corner,
				// and shifting the lower-left corner right gives the lower-right; for area
				// (0,0)-(10,10), NorthWest is built from (5,5) and (0,10).
				Point3d upperRightCorner = _Area.UpperRightCorner;
				Point3d upperRightCorner2 = _Area.UpperRightCorner;
				upperRightCorner2.X -= _Area.SizeX;
				Point3d lowerLeftCorner = _Area.LowerLeftCorner;
				Point3d lowerLeftCorner2 = _Area.LowerLeftCorner;
				lowerLeftCorner2.X += _Area.SizeX;
				Point3d centerPoint = _Area.CenterPoint;
				_NorthEast = new QuadCell(this, new BoundingBox2d(centerPoint, upperRightCorner), _MaximumValues, MergeEqualValues, MergeEqualTolerance);
				_NorthWest = new QuadCell(this, new BoundingBox2d(centerPoint, upperRightCorner2), _MaximumValues, MergeEqualValues, MergeEqualTolerance);
				_SouthEast = new QuadCell(this, new BoundingBox2d(centerPoint, lowerLeftCorner2), _MaximumValues, MergeEqualValues, MergeEqualTolerance);
				_SouthWest = new QuadCell(this, new BoundingBox2d(centerPoint, lowerLeftCorner), _MaximumValues, MergeEqualValues, MergeEqualTolerance);
				// A child may split again inside this loop if its share exceeds the limit.
				foreach (QuadValue value2 in _Values)
				{
					if (_NorthEast.Area.IsPointInside(value2.Point))
					{
						_NorthEast.AddValue(value2);
					}
					else if (_NorthWest.Area.IsPointInside(value2.Point))
					{
						_NorthWest.AddValue(value2);
					}
					else if (_SouthEast.Area.IsPointInside(value2.Point))
					{
						_SouthEast.AddValue(value2);
					}
					else
					{
						_SouthWest.AddValue(value2);
					}
				}
				// Keeps the inner cell's own list empty, because MergeChildrenCells appends to it
				// after Clear, which leaves that list untouched.
				_Values.Clear();
				_IsLeaf = false;
			}
			else if (_NorthEast.Area.IsPointInside(value.Point))
			{
				_NorthEast.AddValue(value);
			}
			else if (_NorthWest.Area.IsPointInside(value.Point))
			{
				_NorthWest.AddValue(value);
			}
			else if (_SouthEast.Area.IsPointInside(value.Point))
			{
				_SouthEast.AddValue(value);
			}
			else
			{
				_SouthWest.AddValue(value);
			}
		}

		/// <summary>
		/// Sorts by X then Y and folds each run of consecutive close points into the first, moving
		/// their references to it. Only sorted neighbours are compared, so (0,0) and (0.6,0) are
		/// never compared with each other when (0.5,100) sorts between them.
		/// </summary>
		private void TryMergeEqualValues(double tolerance)
		{
			if (_Values.Count <= 1)
			{
				return;
			}
			Comparison<QuadValue> comparison = delegate(QuadValue p1, QuadValue p2)
			{
				if (p1.Point.X < p2.Point.X)
				{
					return -1;
				}
				if (p1.Point.X == p2.Point.X)
				{
					if (p1.Point.Y < p2.Point.Y)
					{
						return -1;
					}
					if (p1.Point.Y == p2.Point.Y)
					{
						return 0;
					}
					if (p1.Point.Y > p2.Point.Y)
					{
						return 1;
					}
				}
				if (p1.Point.X > p2.Point.X)
				{
					return 1;
				}
				return 0;
			};
			_Values.Sort(comparison);
			// The shared model-space epsilon is set to the requested tolerance for the loop and
			// restored after it.
			double epsilon = ActiveTolerance.Tolerance.ModelSpace.Epsilon;
			ActiveTolerance.Tolerance.ModelSpace.Epsilon = tolerance;
			for (int i = 0; i < _Values.Count; i++)
			{
				// After a removal the next element shifts into i+1, so the same survivor is
				// compared again.
				while (i + 1 < _Values.Count && _Values[i].Point.AreCloseXY(_Values[i + 1].Point))
				{
					_Values[i].References.AddRange(_Values[i + 1].References);
					_Values.RemoveAt(i + 1);
				}
			}
			ActiveTolerance.Tolerance.ModelSpace.Epsilon = epsilon;
		}
	}
}
