/*
 * Keeps one shared map from string keys to ExpItem objects, created on first use of Instance, so
 * every caller sees the same collection.
 */
using BelleRex.Geometry;
using System.Collections.Generic;

namespace exp2dae.Exp
{
    public class ExpCollector
    {
        private static ExpCollector _Instance;
        public static ExpCollector Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ExpCollector();
                }

                return _Instance;
            }
        }

        /// <summary>
        /// Protected, so outside code must go through Instance, though subclasses can still build
        /// separate instances.
        /// </summary>
        protected ExpCollector()
        {
            SourceGeometries = new SortedDictionary<string, ExpItem>();
        }

        /// <summary>
        /// Entries stay sorted by key, and the setter can replace the whole map for all users.
        /// </summary>
        public SortedDictionary<string, ExpItem> SourceGeometries { get; set; }
    }
}
