using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    /// Creates enum converters whose names are read once and kept.
    /// </summary>
    public static class CachedEnumConverter
    {
        /// <summary>
        /// Creates a converter for <typeparamref name="T" /> that gives names in <paramref name="stringCase" />.
        /// </summary>
        public static IEnumConverter<T> Create<T>(StringCase stringCase) where T : struct, Enum
        {
            return new Converter<T>(stringCase);
        }

        class Converter<T> : IEnumConverter<T> where T : struct, Enum
        {
            readonly Dictionary<string, T> _values;
            readonly Dictionary<T, string> _names;

            public Converter(StringCase stringCase)
            {
                _values = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);
                _names = new Dictionary<T, string>();

                foreach (var value in Enum.GetValues(typeof(T)).Cast<T>())
                {
                    var name = Enum.GetName(typeof(T), value);
                    _values[name] = value;
                    _names[value] = stringCase == StringCase.Upper ? name.ToUpperInvariant() : name;
                }
            }

            public T ConvertToEnum(string value)
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                if (!_values.TryGetValue(value, out var result))
                {
                    throw new ArgumentException($"'{value}' is no {typeof(T).Name} value.", nameof(value));
                }

                return result;
            }

            public string ConvertToString(T value)
            {
                if (!_names.TryGetValue(value, out var result))
                {
                    throw new ArgumentException($"'{value}' is no {typeof(T).Name} value.", nameof(value));
                }

                return result;
            }
        }
    }
}
