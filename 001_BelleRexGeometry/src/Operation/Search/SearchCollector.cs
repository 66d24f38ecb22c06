/*
 * Collects the results of one spatial query: for each registered type, the single nearest value,
 * all values in the selection area and closed curves around the area's centre. The caller sets the
 * query modes and the selection area, registers the types to look for, and then calls Collect with
 * a brute-force manager of curves and/or a quadtree of points. Both Collect overloads write into
 * the same result dictionaries, so a nearest result from one can be replaced by a closer one from
 * the other. The dictionaries are never emptied by Collect itself; ClearAllValues resets them
 * between queries.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Curve;
using BelleRex.Geometry.Math;
using BelleRex.Geometry.Operation.Search;
using System.Linq;
using BelleRex.Geometry.Operation.Search.Quadtree;
using BelleRex.Geometry.Operation.Search.BruteForce;

namespace BelleRex.Geometry.Operation.Search
{
    /// <summary>
    /// Diese Klasse sammelt die gesuchten Werte für eine Suchanfrage in Obvivia ein.
    /// </summary>
    public class SearchCollector
    {
        /// <summary>
        /// All four coordinates are NaN until SetSelectionArea is called. Every test below reads
        /// this box, its centre and its width.
        /// </summary>
        protected BoundingBox2d _SelectionArea = new BoundingBox2d(Single.NaN, Single.NaN, Single.NaN, Single.NaN);

        /// <summary>
        /// Holds one best value per registered type. A new entry is a default SearchValue with
        /// Undefined set, which the first matching candidate replaces outright.
        /// </summary>
        protected Dictionary<Type, SearchValue> _NearestValues = new Dictionary<Type, SearchValue>();

        /// <summary>
        /// Holds every value, per registered type, that passed an area test in either Collect
        /// overload.
        /// </summary>
        protected Dictionary<Type, List<SearchValue>> _AreaValues = new Dictionary<Type, List<SearchValue>>();

        /// <summary>
        /// Holds closed curves around the selection centre, per registered type. In this class only
        /// the brute-force Collect adds to it.
        /// </summary>
        protected Dictionary<Type, List<SearchValue>> _InsideValues = new Dictionary<Type, List<SearchValue>>();

        /// <summary>
        /// Diese Klasse sammelt die gesuchten Werte für eine Suchanfrage in Obvivia ein.
        /// </summary>
        public SearchCollector()
        {
            this.ClearAllValues();
        }

        /// <summary>
        /// The getters return the live dictionaries, so a caller holding one sees it change on the
        /// next Collect or clear.
        /// </summary>
        public Dictionary<Type, SearchValue> NearestValues
        {
            get { return _NearestValues; }
        }

        public Dictionary<Type, List<SearchValue>> AreaValues
        {
            get { return _AreaValues; }
        }

        public Dictionary<Type, List<SearchValue>> InsideValues
        {
            get { return _InsideValues; }
        }

        // Die verwendeten Typen für die Abfrage.
        [FlagsAttribute]
        public enum QueryTypeArea
        {
            /// <summary>
            /// These are bit flags, so area modes combine: AreaRectangle | AreaIntersectCircle is
            /// 9, and each test below checks its own bit with a mask.
            /// </summary>
            None = 0,
            AreaRectangle = 1,
            AreaCircle = 2,
            AreaIntersectRectangle = 4,
            AreaIntersectCircle = 8,
        }

        /// <summary>
        /// Only one nearest mode applies at a time; the code compares it with == rather than
        /// testing bits.
        /// </summary>
        public enum QueryTypeNearest
        {
            None = 0,
            NearestInRectangle = 1,
            NearestInCircle = 2
        }

        /// <summary>
        /// Nearest keeps one enclosing curve per type, and AllInside keeps every enclosing curve.
        /// </summary>
        public enum QueryTypeInside
        {
            None = 0,
            Nearest = 1,
            AllInside = 2
        }

        /// <summary>
        /// All three default to None, so nothing is gathered until the matching setter is called.
        /// </summary>
        protected QueryTypeArea _QueryArea;
        protected QueryTypeNearest _QueryNearest;
        protected QueryTypeInside _QueryInside;

        public void SetTypeArea(QueryTypeArea queryType)
        {
            _QueryArea = queryType;
        }

        public void SetTypeNearest(QueryTypeNearest queryType)
        {
            _QueryNearest = queryType;
        }

        public void SetInsideSearch(QueryTypeInside inside)
        {
            _QueryInside = inside;
        }


        /// <summary>
        /// Only the two corners of the 3D box are used to build the 2D selection box.
        /// </summary>
        public void SetSelectionArea(BoundingBox3d selectionArea)
        {
            _SelectionArea = new BoundingBox2d(selectionArea.UpperRightCorner, selectionArea.LowerLeftCorner);
        }


        /// <summary>
        /// Registering a type that is already present does nothing, so a nearest result found
        /// earlier is kept.
        /// </summary>
        public void AddNearestSelectionType(Type type)
        {
            if (!_NearestValues.ContainsKey(type))
            {
                _NearestValues.Add(type, new SearchValue());
            }
        }

        /// <summary>
        /// A repeated registration keeps the existing list and whatever it already holds.
        /// </summary>
        public void AddAreaSelectionType(Type type)
        {
            if (!_AreaValues.ContainsKey(type))
            {
                _AreaValues.Add(type, new List<SearchValue>());
            }
        }

        public void AddInsideSelectionType(Type type)
        {
            if (!_InsideValues.ContainsKey(type))
            {
                _InsideValues.Add(type, new List<SearchValue>());
            }
        }

        #region Brute Force Collect


        /// <summary>
        /// _CollectedBFValues and _CollectedBFInArea are parallel: index i of the flag list tells
        /// whether value i passed an area test or is only a nearest candidate.
        /// </summary>
        private List<BruteForceValue> _CollectedBFValues = new List<BruteForceValue>(); 
        private List<BruteForceValue> _CollectedBFInsideValues = new List<BruteForceValue>();
        private List<bool> _CollectedBFInArea = new List<bool>();

        /// <summary>
        /// Runs in three steps: it filters the manager's values against the selection area and
        /// sorts them into candidates and enclosing curves, then sorts the candidates into
        /// AreaValues and NearestValues by type, and then sorts the enclosing curves into
        /// InsideValues.
        /// </summary>
        public void Collect(BruteForceSearchManager bfSearchManager)
        {
            _CollectedBFValues.Clear();
            _CollectedBFInsideValues.Clear();
            _CollectedBFInArea.Clear();


            foreach (BruteForceValue bfValue in bfSearchManager.Values)
            {
                // A cheap bounding-box overlap test; a curve whose box misses the selection box is
                // skipped for every query, including the inside query.
                if (_SelectionArea.IsOverlapping(bfValue.BoundingBox))
                {
                    // Berechnen des Abstamds, um die maximale Entfernung festzustellen.
                    bfValue.DistanceTo(_SelectionArea.CenterPoint);

                    // valueUsed marks a hit for the area query and decides whether the value
                    // enters AreaValues. nearestUsed only makes it a candidate for NearestValues.
                    // The checks below read PrevClose after the DistanceTo call above.
                    bool valueUsed = false;
                    bool nearestUsed = false;

                    // In rectangle mode, every value whose box overlaps the selection box is a
                    // nearest candidate.
                    if (_QueryNearest == QueryTypeNearest.NearestInRectangle)
                    {
                        nearestUsed = true;
                    }

                    if (_QueryNearest == QueryTypeNearest.NearestInCircle)
                    {
                        // The circle has the selection centre as its centre and half the box width
                        // as its radius. For a box 10 wide, a curve whose closest distance to the
                        // centre is at most 5 qualifies.
                        if (bfValue.PrevClose <= _SelectionArea.SizeX / 2)
                        {
                            nearestUsed = true;
                        }
                    }

                    if (!valueUsed)
                    {
                        // The curve's whole bounding box must lie in the selection box; partly
                        // covered curves are left to the intersect test.
                        if ((_QueryArea & QueryTypeArea.AreaRectangle) == QueryTypeArea.AreaRectangle)
                        {
                            if (bfValue.BoundingBox.IsInside(_SelectionArea))
                            {
                                valueUsed = true;
                            }
                        }
                    }
                    if (!valueUsed)
                    {
                        if ((_QueryArea & QueryTypeArea.AreaIntersectRectangle) == QueryTypeArea.AreaIntersectRectangle)
                        {
                            // right becomes the lower right corner and left the upper left corner.
                            // For a box from (0,0) to (10,4), right is (10,0) and left is (0,4).
                            Point3d right = _SelectionArea.LowerLeftCorner;
                            right.X += _SelectionArea.SizeX;
                            Point3d left = _SelectionArea.UpperRightCorner;
                            left.X -= _SelectionArea.SizeX;

                            // The four edges are tested in turn, left, top, right and bottom, and
                            // testing stops at the first edge the curve crosses.
                            Line2d line = new Line2d(_SelectionArea.LowerLeftCorner, left);
                            CurveCurveIntersectResult result = bfValue.Curve.Intersect(line);

                            if (!result.HasIntersectionPoints())
                            {
                                line = new Line2d(left, _SelectionArea.UpperRightCorner);
                                result = bfValue.Curve.Intersect(line);
                            }
                            if (!result.HasIntersectionPoints())
                            {
                                line = new Line2d(right, _SelectionArea.UpperRightCorner);
                                result = bfValue.Curve.Intersect(line);
                            }
                            if (!result.HasIntersectionPoints())
                            {
                                line = new Line2d(right, _SelectionArea.LowerLeftCorner);
                                result = bfValue.Curve.Intersect(line);
                            }

                            // A curve counts only if it crosses a border. A curve lying fully
                            // inside the box is not caught by this test.
                            valueUsed = result.HasIntersectionPoints();
                        }
                    }

                    if (!valueUsed)
                    {
                        if ((_QueryArea & QueryTypeArea.AreaCircle) == QueryTypeArea.AreaCircle)
                        {
                            // The closest point lies within the radius and the curve never crosses
                            // the circle, so the whole curve lies inside the circle.
                            if (bfValue.PrevClose <= _SelectionArea.SizeX / 2)
                            {
                                Arc2d arc = new Arc2d(_SelectionArea.CenterPoint, (double)_SelectionArea.SizeX / 2);
                                CurveCurveIntersectResult result = arc.Intersect(bfValue.Curve);
                                valueUsed = !result.HasIntersectionPoints();
                            }
                        }
                    }

                    if (!valueUsed)
                    {
                        if ((_QueryArea & QueryTypeArea.AreaIntersectCircle) == QueryTypeArea.AreaIntersectCircle)
                        {
                            // Here a crossing of the circle's rim is what counts, whatever the
                            // closest distance is.
                            Arc2d arc = new Arc2d(_SelectionArea.CenterPoint, (double)_SelectionArea.SizeX / 2);
                            CurveCurveIntersectResult result = arc.Intersect(bfValue.Curve);
                            valueUsed = result.HasIntersectionPoints();
                        }
                    }

                    // Both lists are filled together so that their indices stay aligned for the
                    // second step.
                    if (valueUsed || nearestUsed)
                    {
                        _CollectedBFValues.Add(bfValue);
                        _CollectedBFInArea.Add(valueUsed);
                    }

                    // Only closed curves can enclose the centre. PrevClose must hold a real
                    // distance, not Double.MaxValue.
                    if (bfValue.IsClosed && bfValue.PrevClose != Double.MaxValue)
                    {
                        bool isOnCurve;

                        if (bfValue.Curve.IsPointInside(_SelectionArea.CenterPoint, out isOnCurve))
                        {
                            _CollectedBFInsideValues.Add(bfValue);
                        }
                    }
                }
            }


            // The second step runs only if an area or nearest mode is set and at least one type
            // for it is registered.
            if ((_QueryArea != QueryTypeArea.None && _AreaValues.Keys.Count != 0) ||
                (_QueryNearest != QueryTypeNearest.None && _NearestValues.Keys.Count != 0))
            {
                for (int i = 0; i < _CollectedBFValues.Count; i++)
                {
                    BruteForceValue bfValue = _CollectedBFValues[i];


                    // Values that were only nearest candidates are kept out of AreaValues by their
                    // flag.
                    if (_CollectedBFInArea[i] && _QueryArea != QueryTypeArea.None && _AreaValues.Keys.Count != 0)
                    {
                        for (int typeIndex = 0; typeIndex < _AreaValues.Keys.Count; typeIndex++)
                        {
                            // ElementAt walks the key collection by position, so each step
                            // enumerates the keys from the start.
                            Type refType = _AreaValues.Keys.ElementAt(typeIndex);

                            foreach (object obj in bfValue.References)
                            {
                                // IsAssignableFrom also matches subclasses and interface
                                // implementations. A value whose reference is a subtype of the
                                // registered type is therefore listed under that type. One entry
                                // is added for each matching reference.
                                if (refType.IsAssignableFrom(obj.GetType()))
                                {
                                    _AreaValues[refType].Add(bfValue.SearchValue);
                                }
                            }
                        }
                    }

                    if (_QueryNearest != QueryTypeNearest.None && _NearestValues.Keys.Count != 0)
                    {
                        for (int typeIndex = 0; typeIndex < _NearestValues.Keys.Count; typeIndex++)
                        {
                            Type refType = _NearestValues.Keys.ElementAt(typeIndex);
                            SearchValue searchValue = _NearestValues[refType];

                            foreach (object obj in bfValue.References)
                            {
                                if (refType.IsAssignableFrom(obj.GetType()))
                                {
                                    // A candidate replaces the current best if the slot is still
                                    // the Undefined placeholder, or if it is closer. Closeness is
                                    // measured against whichever kind of value, curve or point, is
                                    // currently stored.
                                    if (searchValue.Undefined)
                                    {
                                        _NearestValues[refType] = bfValue.SearchValue;
                                    }
                                    else if (searchValue.BFValue != null &&
                                        searchValue.BFValue.PrevClose > bfValue.PrevClose)
                                    {
                                        _NearestValues[refType] = bfValue.SearchValue;
                                    }
                                    else if (searchValue.QuadValue != null &&
                                        System.Math.Sqrt(searchValue.QuadValue.PrevClose) > bfValue.PrevClose)
                                    {
                                        // The code takes the square root of a stored quad value's
                                        // PrevClose before comparing it with a curve's PrevClose,
                                        // so it treats quad distances as squared.
                                        _NearestValues[refType] = bfValue.SearchValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Only closed curves that contain the centre, gathered in the first step, are
            // considered here.
            if (_QueryInside != QueryTypeInside.None)
            {
                for (int i = 0; i < _CollectedBFInsideValues.Count; i++)
                {
                    BruteForceValue bfValue = _CollectedBFInsideValues[i];


                    if (_QueryInside == QueryTypeInside.AllInside)
                    {
                        for (int typeIndex = 0; typeIndex < _InsideValues.Keys.Count; typeIndex++)
                        {
                            Type refType = _InsideValues.Keys.ElementAt(typeIndex);

                            foreach (object obj in bfValue.References)
                            {
                                // Contains keeps a curve from being listed twice when several of
                                // its references match the same type.
                                if (refType.IsAssignableFrom(obj.GetType()) && !_InsideValues[refType].Contains(bfValue.SearchValue))
                                {
                                    _InsideValues[refType].Add(bfValue.SearchValue);
                                }
                            }
                        }
                    }

                    if (_QueryInside == QueryTypeInside.Nearest)
                    {
                        for (int typeIndex = 0; typeIndex < _InsideValues.Keys.Count; typeIndex++)
                        {
                            Type refType = _InsideValues.Keys.ElementAt(typeIndex);

                            foreach (object obj in bfValue.References)
                            {
                                if (refType.IsAssignableFrom(obj.GetType()))
                                {
                                    // In Nearest mode the list holds at most one entry, at index
                                    // 0. A later enclosing curve replaces it only if that curve
                                    // lies closer to the centre.
                                    if (_InsideValues[refType].Count == 0)
                                    {
                                        _InsideValues[refType].Add(bfValue.SearchValue);
                                    }
                                    else if (_InsideValues[refType].Count > 0 &&
                                        _InsideValues[refType][0].BFValue.PrevClose >
                                        bfValue.DistanceTo(_SelectionArea.CenterPoint))
                                    {
                                        // Overwriting index 0 instead of adding keeps the
                                        // single-entry rule.
                                        _InsideValues[refType][0] = bfValue.SearchValue;
                                    }
                                }
                            }
                        }
                    }

                }
            }

        }


        #endregion



        #region Quadree Collect

        private List<QuadValue> _CollectedQuadValues = new List<QuadValue>();
        private List<bool> _CollectedQuadInArea = new List<bool>();

        /// <summary>
        /// Walks the quadtree for points inside the selection rectangle or circle, then files them
        /// into AreaValues and NearestValues. The inside query does not apply to points and is
        /// ignored here.
        /// </summary>
        public void Collect(QuadCell quadCell)
        {
            _CollectedQuadValues.Clear();
            _CollectedQuadInArea.Clear();

            // Returns early when no area or nearest mode is set or no types are registered; the
            // collection lists were already emptied.
            if ((_QueryArea == QueryTypeArea.None && _QueryNearest == QueryTypeNearest.None) ||
                (_AreaValues.Keys.Count == 0 && _NearestValues.Keys.Count == 0))
            {
                return;
            }

            // Collecting fills _CollectedQuadValues and _CollectedQuadInArea in parallel, one flag
            // per gathered point.
            this.Collecting(quadCell);

            bool area = _QueryArea != QueryTypeArea.None && _AreaValues.Keys.Count != 0;
            bool nearest = _QueryNearest != QueryTypeNearest.None && _NearestValues.Keys.Count != 0;


            // When both queries are active, one pass serves both, so each point is prepared and
            // measured once.
            if (area && nearest)
            {
                for (int i = 0; i < _CollectedQuadValues.Count; i++)
                {
                    QuadValue quadValue = _CollectedQuadValues[i];

                    // A point that points to a shared QuadReference is replaced by that reference,
                    // so results name the shared value. Its Collected flag, set while gathering,
                    // is reset here so the next query can gather it again.
                    if (quadValue.QuadReference != null)
                    {
                        quadValue.QuadReference.Collected = false;
                        quadValue = quadValue.QuadReference;
                    }

                    // A point without a SearchValue gets one on first use. It is marked defined
                    // and linked both ways, so results and the nearest comparisons can reach its
                    // distance.
                    if (quadValue.SearchValue == null)
                    {
                        SearchValue newSV = new SearchValue();
                        newSV.Undefined = false;
                        quadValue.SearchValue = newSV;
                        newSV.QuadValue = quadValue;
                    }

                    // PrevClose is reset to Double.MaxValue before this query's distance is
                    // measured.
                    quadValue.PrevClose = Double.MaxValue;

                    // The in-area flag is part of the loop condition, so a point gathered only as
                    // a nearest candidate adds no area entries.
                    for (int typeIndex = 0; _CollectedQuadInArea[i] && typeIndex < _AreaValues.Keys.Count; typeIndex++)
                    {
                        Type refType = _AreaValues.Keys.ElementAt(typeIndex);

                        foreach (object obj in quadValue.References)
                        {
                            if (refType.IsAssignableFrom(obj.GetType()))
                            {
                                _AreaValues[refType].Add(quadValue.SearchValue);
                            }
                        }
                    }

                    for (int typeIndex = 0; typeIndex < _NearestValues.Keys.Count; typeIndex++)
                    {
                        Type refType = _NearestValues.Keys.ElementAt(typeIndex);
                        SearchValue searchValue = _NearestValues[refType];

                        foreach (object obj in quadValue.References)
                        {
                            if (refType.IsAssignableFrom(obj.GetType()))
                            {

                                // The first match fills the placeholder. The DistanceTo call sets
                                // PrevClose so later candidates have a distance to compare
                                // against.
                                if (searchValue.Undefined)
                                {
                                    quadValue.DistanceTo(_SelectionArea.CenterPoint);
                                    _NearestValues[refType] = quadValue.SearchValue;
                                }
                                else if (searchValue.QuadValue != null &&
                                    searchValue.QuadValue.PrevClose > quadValue.DistanceTo(_SelectionArea.CenterPoint))
                                {
                                    _NearestValues[refType] = quadValue.SearchValue;
                                }
                                else if (searchValue.BFValue != null &&
                                    searchValue.BFValue.PrevClose > System.Math.Sqrt(quadValue.DistanceTo(_SelectionArea.CenterPoint)))
                                {
                                    // The square root of the point's distance is compared with a
                                    // curve's PrevClose, following the same scaling as in the
                                    // brute-force collect.
                                    _NearestValues[refType] = quadValue.SearchValue;
                                }
                            }
                        }
                    }
                }

            }
            else
            {

                // Area only: the same preparation as above without the distance reset or the
                // nearest logic.
                if (area)
                {
                    for (int i = 0; i < _CollectedQuadValues.Count; i++)
                    {
                        QuadValue quadValue = _CollectedQuadValues[i];

                        if (quadValue.QuadReference != null)
                        {
                            quadValue.QuadReference.Collected = false;
                            quadValue = quadValue.QuadReference;
                        }

                        if (quadValue.SearchValue == null)
                        {
                            SearchValue newSV = new SearchValue();
                            newSV.Undefined = false;
                            quadValue.SearchValue = newSV;
                            newSV.QuadValue = quadValue;
                        }


                        for (int typeIndex = 0; _CollectedQuadInArea[i] && typeIndex < _AreaValues.Keys.Count; typeIndex++)
                        {
                            Type refType = _AreaValues.Keys.ElementAt(typeIndex);

                            foreach (object obj in quadValue.References)
                            {
                                if (refType.IsAssignableFrom(obj.GetType()))
                                {
                                    _AreaValues[refType].Add(quadValue.SearchValue);
                                }
                            }
                        }
                    }
                    // The nearest flag is false on this path, so nothing remains to do.
                    return;
                }

                // Nearest only: every gathered point is a candidate, whatever its in-area flag
                // says.
                if (nearest)
                {
                    for (int i = 0; i < _CollectedQuadValues.Count; i++)
                    {
                        QuadValue quadValue = _CollectedQuadValues[i];

                        if (quadValue.QuadReference != null)
                        {
                            quadValue.QuadReference.Collected = false;
                            quadValue = quadValue.QuadReference;
                        }

                        if (quadValue.SearchValue == null)
                        {
                            SearchValue newSV = new SearchValue();
                            newSV.Undefined = false;
                            quadValue.SearchValue = newSV;
                            newSV.QuadValue = quadValue;
                        }

                        quadValue.PrevClose = Double.MaxValue;

                        for (int typeIndex = 0; typeIndex < _NearestValues.Keys.Count; typeIndex++)
                        {
                            Type refType = _NearestValues.Keys.ElementAt(typeIndex);
                            SearchValue searchValue = _NearestValues[refType];

                            foreach (object obj in quadValue.References)
                            {
                                if (refType.IsAssignableFrom(obj.GetType()))
                                {

                                    if (searchValue.Undefined)
                                    {
                                        quadValue.DistanceTo(_SelectionArea.CenterPoint);
                                        _NearestValues[refType] = quadValue.SearchValue;
                                    }
                                    else if (searchValue.QuadValue != null &&
                                        searchValue.QuadValue.PrevClose > quadValue.DistanceTo(_SelectionArea.CenterPoint))
                                    {
                                        _NearestValues[refType] = quadValue.SearchValue;
                                    }
                                    else if (searchValue.BFValue != null &&
                                        searchValue.BFValue.PrevClose > System.Math.Sqrt(quadValue.DistanceTo(_SelectionArea.CenterPoint)))
                                    {
                                        _NearestValues[refType] = quadValue.SearchValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Descends the tree. A leaf's own values are tested, a child lying wholly inside the
        /// selection box has all its descendants' values tested at once, and an overlapping child
        /// is searched recursively. A child that misses the box is skipped.
        /// </summary>
        private void Collecting(QuadCell quadCell)
        {
            if (quadCell.IsLeaf)
            {
                this.Collecting(quadCell.Values);
                return;
            }
            else
            {
                // Even a child wholly inside the box has its values tested point by point, because
                // the circle tests can still reject them.
                if (quadCell.NorthEast.Area.IsInside(_SelectionArea))
                {
                    List<QuadValue> childrenValues = new List<QuadValue>();
                    quadCell.NorthEast.CollectChildrenValues(childrenValues);
                    this.Collecting(childrenValues);
                }
                else
                {
                    // Only children that partly overlap the box are descended into; the others
                    // hold nothing in range.
                    if (quadCell.NorthEast.Area.IsOverlapping(_SelectionArea))
                    {
                        this.Collecting(quadCell.NorthEast);
                    }
                }

                if (quadCell.NorthWest.Area.IsInside(_SelectionArea))
                {
                    List<QuadValue> childrenValues = new List<QuadValue>();
                    quadCell.NorthWest.CollectChildrenValues(childrenValues);
                    this.Collecting(childrenValues);
                }
                else
                {
                    if (quadCell.NorthWest.Area.IsOverlapping(_SelectionArea))
                    {
                        this.Collecting(quadCell.NorthWest);
                    }
                }

                if (quadCell.SouthEast.Area.IsInside(_SelectionArea))
                {
                    List<QuadValue> childrenValues = new List<QuadValue>();
                    quadCell.SouthEast.CollectChildrenValues(childrenValues);
                    this.Collecting(childrenValues);
                }
                else
                {
                    if (quadCell.SouthEast.Area.IsOverlapping(_SelectionArea))
                    {
                        this.Collecting(quadCell.SouthEast);
                    }
                }

                if (quadCell.SouthWest.Area.IsInside(_SelectionArea))
                {
                    List<QuadValue> childrenValues = new List<QuadValue>();
                    quadCell.SouthWest.CollectChildrenValues(childrenValues);
                    this.Collecting(childrenValues);
                }
                else
                {
                    if (quadCell.SouthWest.Area.IsOverlapping(_SelectionArea))
                    {
                        this.Collecting(quadCell.SouthWest);
                    }
                }
            }
        }

        /// <summary>
        /// Tests each point against the active rectangle and circle and appends hits to the
        /// parallel lists. A point passes if either test holds; inArea records whether an area
        /// mode, and not just a nearest mode, accepted it.
        /// </summary>
        public void Collecting(List<QuadValue> quadValues)
        {
            bool inSelectionArea = false;
            foreach (QuadValue quadValue in quadValues)
            {
                // A point whose shared reference was already gathered in this query is skipped, so
                // the shared value appears once.
                if (quadValue.QuadReference != null && quadValue.QuadReference.Collected)
                {
                    continue;
                }
                inSelectionArea = false;
                bool inArea = false;

                // The rectangle test runs if either the area or the nearest query uses the
                // rectangle. It marks the point as in the area only when AreaRectangle is set.
                if ((_QueryArea & QueryTypeArea.AreaRectangle) == QueryTypeArea.AreaRectangle ||
                    _QueryNearest == QueryTypeNearest.NearestInRectangle)
                {
                    if (_SelectionArea.IsPointInside(quadValue.Point))
                    {
                        inSelectionArea = true;
                        inArea |= (_QueryArea & QueryTypeArea.AreaRectangle) == QueryTypeArea.AreaRectangle;
                    }
                }
                if ((_QueryArea & QueryTypeArea.AreaCircle) == QueryTypeArea.AreaCircle ||
                    _QueryNearest == QueryTypeNearest.NearestInCircle)
                {
                    // The comparison is strict: with a box 10 wide, a point exactly 5 from the
                    // centre is left out.
                    if (quadValue.Point.DistanceXY(_SelectionArea.CenterPoint) < _SelectionArea.SizeX / 2)
                    {
                        inSelectionArea = true;
                        inArea |= (_QueryArea & QueryTypeArea.AreaCircle) == QueryTypeArea.AreaCircle;
                    }
                }

                if (inSelectionArea)
                {
                    _CollectedQuadValues.Add(quadValue);
                    _CollectedQuadInArea.Add(inArea);

                    // Marking the shared reference as Collected makes later points that share it
                    // be skipped; Collect clears the mark again.
                    if (quadValue.QuadReference != null)
                    {
                        quadValue.QuadReference.Collected = true;
                    }
                }
            }
        }
        #endregion




        /// <summary>
        /// Keeps every registered type but resets its result: the nearest slots go back to
        /// Undefined placeholders and the area and inside lists are emptied. Call it between
        /// queries, since Collect only appends to and replaces in these dictionaries.
        /// </summary>
        public void ClearAllValues()
        {
            for (int typeIndex = 0; typeIndex < _NearestValues.Keys.Count; typeIndex++)
            {
                Type refType = _NearestValues.Keys.ElementAt(typeIndex);
                _NearestValues[refType] = new SearchValue();
            }

            for (int typeIndex = 0; typeIndex < _AreaValues.Keys.Count; typeIndex++)
            {
                Type refType = _AreaValues.Keys.ElementAt(typeIndex);
                _AreaValues[refType].Clear();
            }

            for (int typeIndex = 0; typeIndex < _InsideValues.Keys.Count; typeIndex++)
            {
                Type refType = _InsideValues.Keys.ElementAt(typeIndex);
                _InsideValues[refType].Clear();
            }

        }

        /// <summary>
        /// Empties each list before removing the keys, so a caller still holding one of these lists
        /// sees it emptied as well.
        /// </summary>
        public void ClearAreaSelectionTypes()
        {
            for (int typeIndex = 0; typeIndex < _AreaValues.Keys.Count; typeIndex++)
            {
                Type refType = _AreaValues.Keys.ElementAt(typeIndex);
                _AreaValues[refType].Clear();
            }
            _AreaValues.Clear();
        }

        /// <summary>
        /// Replaces each slot before dropping all keys; afterwards no nearest types are registered
        /// until AddNearestSelectionType is called again.
        /// </summary>
        public void ClearNearestSelectionTypes()
        {
            for (int typeIndex = 0; typeIndex < _NearestValues.Keys.Count; typeIndex++)
            {
                Type refType = _NearestValues.Keys.ElementAt(typeIndex);
                _NearestValues[refType] = new SearchValue();
            }
            _NearestValues.Clear();
        }

        /// <summary>
        /// Like the other clear methods, this removes the registrations, so the inside query finds
        /// no types until they are added again.
        /// </summary>
        public void ClearInsideSelectionTypes()
        {
            for (int typeIndex = 0; typeIndex < _InsideValues.Keys.Count; typeIndex++)
            {
                Type refType = _InsideValues.Keys.ElementAt(typeIndex);
                _InsideValues[refType].Clear();
            }
            _InsideValues.Clear();
        }
    }
}
