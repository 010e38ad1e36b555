/*
 * Checks how media times are formatted from reference times: digits are cut for positions, rounded
 * up for durations, hours are forced, and a pattern is applied. Also checks that accents are
 * stripped.
 */
using System.Globalization;
using Renmevik.Common;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class DataFormatterTests
    {
        /// <summary>
        /// 754.56 s is 12:34.56. Cutting to one decimal gives 12:34.5; rounding up gives 12:34.6.
        /// 59.2 s rounded up to whole seconds carries over to 1:00. 3723 s reaches hours, giving
        /// 1:02:03. Forcing hours shows 5 s as 0:00:05.
        /// </summary>
        [Theory]
        [InlineData(754.56, 1, false, false, "12:34.5")]
        [InlineData(754.56, 1, true, false, "12:34.6")]
        [InlineData(59.2, 0, true, false, "1:00")]
        [InlineData(3723.0, 0, false, false, "1:02:03")]
        [InlineData(5.0, 0, false, true, "0:00:05")]
        public void FormatsMediaTimesCuttingPositionsAndRoundingDurationsUp(double seconds, int decimals, bool roundUp, bool hours, string expected)
        {
            // The invariant culture makes the decimal separator a dot, so the expected strings do
            // not depend on the machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal(expected, DataFormatter.FormatReferenceTime(TimeConversion.SecondsToReferenceTime(seconds), decimals, roundUp, hours));
        }

        [Fact]
        public void FormatsAPatternAndStripsAccents()
        {
            // 3723.45 s is 1 h 2 min 3.45 s. In the pattern, SS gives zero-padded seconds and 00
            // gives hundredths, so the result is 1_2_03_45.
            Assert.Equal("1_2_03_45", DataFormatter.FormatReferenceTimeHMS(TimeConversion.SecondsToReferenceTime(3723.45), "h_m_SS_00"));
            Assert.Equal("Equipe Zurich", DataFormatter.RemoveDiacritics("Équipe Zürich"));
        }
    }
}
