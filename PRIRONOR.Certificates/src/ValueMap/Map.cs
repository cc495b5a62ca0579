using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// Two-way map: keys to values and values back to keys. The values must be unique.
    /// </summary>
    public class Map<TKey, TValue>
    {
        /// <summary>
        /// Creates a map of the given pairs.
        /// </summary>
        /// <exception cref="System.ArgumentException">Two keys share a value.</exception>
        public Map(IDictionary<TKey, TValue> values)
        {
            Forward = new MapDirection<TKey, TValue>(new Dictionary<TKey, TValue>(values));
            Reverse = new MapDirection<TValue, TKey>(values.ToDictionary(pair => pair.Value, pair => pair.Key));
        }

        /// <summary>
        /// Looks up values by key.
        /// </summary>
        public MapDirection<TKey, TValue> Forward { get; }

        /// <summary>
        /// Looks up keys by value.
        /// </summary>
        public MapDirection<TValue, TKey> Reverse { get; }
    }

    /// <summary>
    /// One direction of a <see cref="Map{TKey, TValue}" />.
    /// </summary>
    public class MapDirection<TFrom, TTo>
    {
        readonly IDictionary<TFrom, TTo> _values;

        internal MapDirection(IDictionary<TFrom, TTo> values)
        {
            _values = values;
        }

        /// <summary>
        /// Gets the value mapped to <paramref name="key" />.
        /// </summary>
        /// <returns>True if the key is mapped.</returns>
        public bool TryGet(TFrom key, out TTo value)
        {
            return _values.TryGetValue(key, out value);
        }
    }
}
