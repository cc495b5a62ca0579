/*
 * Parses a decimal string of unknown culture: it takes the first regex key the string matches and
 * parses with the culture paired with that key.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIRONOR.Certificates
{
    public static class DecimalGuessParser
    {
        private static readonly Dictionary<string, CultureInfo> CultureInfoCache =
            new Dictionary<string, CultureInfo>
            {
                { @"^-?\.?(:?[\d,]+\.)*\d+$", new CultureInfo("en-US") },
                { @"^-?(:?[\d.]+,)*\d+$", new CultureInfo("de-DE") },
                { @"^-?(:?[\d ]+,)*\d+$", new CultureInfo("pl-PL") }
            };

        public static bool TryGuessDecimalFromValue(string numberString, out decimal? value)
	    {
            // A null input makes Regex.IsMatch throw ArgumentNullException.
            var parseCulture = CultureInfoCache.Where(x => Regex.IsMatch(numberString, x.Key))
                                               .Select(x => x.Value)
                                               .FirstOrDefault();
            // If no pattern matches or the parse fails, the method returns false with value set to
            // null.
            if (parseCulture == null
               || !decimal.TryParse(numberString, NumberStyles.Number, parseCulture, out var val))
            {
                value = null;
                return false;
            }

            value = val;
            return true;
	    }
    }
}
