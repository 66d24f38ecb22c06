/*
 * Keeps a flat list of brute-force search entries. Adding appends without checking for duplicates,
 * and removal drops only the first matching entry, doing nothing when none matches.
 */
using System.Collections.Generic;

namespace BelleRex.Geometry.Operation.Search.BruteForce
{
	public class BruteForceSearchManager
	{
		public List<BruteForceValue> Values
		{
			get;
			set;
		}

		public BruteForceSearchManager()
		{
			Values = new List<BruteForceValue>();
		}

		public void Add(List<BruteForceValue> bfValues)
		{
			Values.AddRange(bfValues);
		}

		public void Add(BruteForceValue bfValue)
		{
			Values.Add(bfValue);
		}

		public void RemoveValue(BruteForceValue bfValue)
		{
			Values.Remove(bfValue);
		}
	}
}
