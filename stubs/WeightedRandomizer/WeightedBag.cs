// Stand-in for the WeightedRandomizer library: picks items at random in proportion to their weights. Written from the project's call sites.
using System;
using System.Collections.Generic;

namespace WeightedRandomizer
{
	/// <summary>
	/// A bag of weighted items; NextItem draws one, each with the chance weight / total weight.
	/// </summary>
	public class WeightedBag<T>
	{
		private static readonly Random _random = new Random();
		private readonly List<(T item, float weight)> _items = new List<(T item, float weight)>();
		private float _totalWeight;

		public void Clear()
		{
			_items.Clear();
			_totalWeight = 0f;
		}

		public void AddItem(T item, float weight)
		{
			_items.Add((item, weight));
			_totalWeight += weight;
		}

		/// <summary>
		/// A random item by weight; the bag keeps it. An empty bag gives default(T).
		/// </summary>
		public T NextItem()
		{
			var pick = (float)_random.NextDouble() * _totalWeight;
			foreach (var (item, weight) in _items)
			{
				if (pick < weight)
				{
					return item;
				}
				pick -= weight;
			}

			// rounding can leave the pick at the very end: take the last item
			return _items.Count > 0 ? _items[_items.Count - 1].item : default;
		}
	}
}
