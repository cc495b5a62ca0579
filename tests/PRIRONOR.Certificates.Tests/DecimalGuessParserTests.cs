/*
 * Checks that DecimalGuessParser works out the group and decimal separators from the text itself.
 */
using Xunit;

namespace PRIRONOR.Certificates.Tests
{
    public class DecimalGuessParserTests
    {
        /// <summary>
        /// InlineData cannot hold decimal values, so the expected values are given as double and
        /// cast to decimal before comparing.
        /// </summary>
        [Theory]
        [InlineData("1,234.5", 1234.5)]
        [InlineData("-.5", -0.5)]
        [InlineData("-1.234,5", -1234.5)]
        [InlineData("1 234,5", 1234.5)]
        public void GuessesTheNumberFormat(string text, double expected)
        {
            Assert.True(DecimalGuessParser.TryGuessDecimalFromValue(text, out var value));
            Assert.Equal((decimal)expected, value);
        }

        /// <summary>
        /// On failure the method returns false and also sets the output value to null.
        /// </summary>
        [Theory]
        [InlineData("abc")]
        [InlineData("1.2.3,4.5")]
        public void TextThatIsNoNumberGivesNull(string text)
        {
            Assert.False(DecimalGuessParser.TryGuessDecimalFromValue(text, out var value));
            Assert.Null(value);
        }
    }
}
