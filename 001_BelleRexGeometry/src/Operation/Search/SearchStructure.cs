/*
 * Stages search values on a stack and loads them into a quadtree and a brute-force store only when
 * a query runs or Update is called. Add drops single-point values whose location is NaN, undefined
 * or infinite. Update pops each pending value and sends its quad part to QuadTreeManager and its
 * brute-force part to BFSearchManager. Query then has a SearchCollector gather from the
 * brute-force store and from the quadtree root cell, if one exists.
 */
using System;
using System.Collections.Generic;
using BelleRex.Geometry.Operation.Search.Quadtree;
using BelleRex.Geometry.Operation.Search.BruteForce;

namespace BelleRex.Geometry.Operation.Search
{
    public class SearchStructure
    {
        private Stack<SearchValue> _SearchValueStack = new Stack<SearchValue>();

        public QuadTreeManager QuadTreeManager { get; set; }
        public BruteForceSearchManager BFSearchManager { get; set; }
        public SearchCollector Collector { get; set; }

        public SearchStructure()
        {
            Collector = new SearchCollector();
            QuadTreeManager = new QuadTreeManager(20);
            BFSearchManager = new BruteForceSearchManager();
        }

        public void Query()
        {
            Collector.ClearAllValues();

            if (_SearchValueStack.Count > 0)
            {
                Update();
            }

            Query(Collector);
        }

        public void Add(SearchValue searchValue)
        {
            // Only single-location values are checked; multi-point values pass whatever their
            // coordinates. A rejected value is dropped without notice.
            if (searchValue.QuadValue != null && searchValue.QuadValue.Points.Count == 0)
            {
                if (searchValue.QuadValue.Point.IsNan() ||
                    searchValue.QuadValue.Point.IsUndefined() ||
                    double.IsInfinity(searchValue.QuadValue.Point.X) ||
                    double.IsInfinity(searchValue.QuadValue.Point.Y) ||
                    double.IsInfinity(searchValue.QuadValue.Point.Z))
                {
                    return;
                }
            }

            _SearchValueStack.Push(searchValue);
        }

        public void Add(List<SearchValue> searchValues)
        {
            // Walks backwards so RemoveAt does not shift entries still to be checked. Invalid
            // entries are removed from the caller's own list.
            for (int i = searchValues.Count - 1; i >= 0; --i)
            {
                SearchValue search = searchValues[i];
                if (search.QuadValue != null && search.QuadValue.Points.Count == 0)
                {
                    if (search.QuadValue.Point.IsNan() ||
                        search.QuadValue.Point.IsUndefined() ||
                        double.IsInfinity(search.QuadValue.Point.X) ||
                        double.IsInfinity(search.QuadValue.Point.Y) ||
                        double.IsInfinity(search.QuadValue.Point.Z))
                    {
                        searchValues.RemoveAt(i);
                    }
                }
            }

            searchValues.ForEach(
                delegate(SearchValue sv)
                {
                    _SearchValueStack.Push(sv);
                });
        }

        /// <summary>
        /// Clears the collector first, so each query returns only what is stored now.
        /// </summary>
        public void Query(SearchCollector collector)
        {
            collector.ClearAllValues();

            if (_SearchValueStack.Count > 0)
            {
                Update();
            }

            // Brute Force Value Collection
            collector.Collect(this.BFSearchManager);

            //Quadtree Value Collection if there are any values added
            if (this.QuadTreeManager.RootCell != null)
            {
                collector.Collect(this.QuadTreeManager.RootCell);
            }
        }

        public void Update()
        {
            // The stack yields values in the reverse of the order they were added.
            while (_SearchValueStack.Count > 0)
            {
                SearchValue sv = _SearchValueStack.Pop();

                if (sv.QuadValue != null)
                {
                    // A multi-point value enters the tree as one child QuadValue per point, each
                    // tied to the original. A value with both parts goes into both stores.
                    if (sv.QuadValue.Points.Count > 0)
                    {
                        foreach (BelleRex.Geometry.Math.Point2d point2d in sv.QuadValue.Points)
                        {
                            QuadTreeManager.AddQuadValue(new BelleRex.Geometry.Operation.Search.Quadtree.QuadValue(point2d, sv.QuadValue));
                        }
                    }
                    else
                    {
                        QuadTreeManager.AddQuadValue(sv.QuadValue);
                    }

                }

                if (sv.BFValue != null)
                {
                    BFSearchManager.Add(sv.BFValue);
                }

            }

        }

        /// <summary>
        /// Empties the quadtree manager and the brute-force values, and also discards pending
        /// values not yet flushed by Update.
        /// </summary>
        public void Clear()
        {
            //Search Structures to Default Status 
            this.QuadTreeManager.Clear();
            this.BFSearchManager.Values.Clear();
            this._SearchValueStack.Clear();
        }
    }
}
