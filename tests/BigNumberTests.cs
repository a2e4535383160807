/*
 * Checks the Value number type, which keeps a mantissa in coreValue and a power of ten in
 * coreExponent, so 5e6 is held as 5000 × 10^3. The tests cover the four operators, the formatted
 * strings with group separators and a magnitude suffix, the six comparisons, and
 * Exponent.GetExponent logging an exponent past the last suffix. The formatting test switches to
 * the invariant culture so that grouping uses commas and decimals use a dot.
 */
using System.Globalization;
using BraraNex.BigNumber;
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class BigNumberTests : Scene
    {
        [Fact]
        public void ArithmeticAcrossExponentsKeepsGroupsOfThreeWithTheirSuffix()
        {
            // The culture is saved and put back in the finally block so that later tests keep the
            // culture they started with.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Value a = 5e6, b = 3e5;
                Assert.Equal((5000d, 3L), (a.coreValue, a.coreExponent));
                // 1234567 is 1234.567 thousands, rounded to a whole count and grouped: 1,235K.
                Assert.Equal("1,235K", ((Value)1234567).ValueString);

                // 5,000,000 + 300,000 comes back at exponent 3 as 5300, and ToLong turns it back
                // into the plain 5,300,000.
                Value sum = a + b;
                Assert.Equal((5300d, 3L), (sum.coreValue, sum.coreExponent));
                Assert.Equal(5300000L, sum.ToLong());
                // 4,700,000 prints as 4,700K here, while the decimal form of 25 further down
                // carries two decimals.
                Assert.Equal("4,700K", (a - b).ValueStringDecimal);
                // 5e6 × 3e5 = 1.5e12, that is 1,500 billions, and ToLong still gives it exactly.
                Value product = a * b;
                Assert.Equal("1,500B", product.ValueString);
                Assert.Equal(1500000000000L, product.ToLong());
                // Past the last suffix the mantissa carries the rest: 10^320 is 10^11 Ducn.
                Assert.Equal("100,000,000,000Ducn", ((Value)1e300 * (Value)1e20).ValueString);
                // 5e6 / 2e5 = 25 comes back at exponent 0, so a small result carries no scaling.
                Value quotient = a / (Value)2e5;
                Assert.Equal((25d, 0L), (quotient.coreValue, quotient.coreExponent));
                Assert.Equal("25.00", quotient.ValueStringDecimal);

                // A zero divisor leaves the number, and no operator changes its operands.
                Assert.Equal(5000000L, (a / 0).ToLong());
                // These checks come after every operator above, including the division by zero.
                Assert.Equal((5000d, 3L), (a.coreValue, a.coreExponent));
                Assert.Equal(300000d, b.coreValue);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ComparisonsWeighExponentsBeforeMantissas()
        {
            // 5e6 and 4e6 share exponent 3 (5000 against 4000), so only their mantissas can decide
            // that pair.
            Value big = 5e6, small = 3e5, near = 4e6;
            Assert.True(big > small);
            Assert.False(big < small);
            Assert.True(small < big && small <= big && big >= small);
            Assert.True(big > near && near < big);

            // 2500e3 against 3e6: both shift to exponent 6, then the mantissas decide.
            var x = new Value { coreValue = 2500, coreExponent = 3 };
            var y = new Value { coreValue = 3, coreExponent = 6 };
            Assert.True(x < y && y > x);
            Assert.False(x > y);

            // A second Value made from the same double has to compare equal under all six
            // operators.
            Value same = 5e6;
            Assert.True(big == same && big <= same && big >= same);
            Assert.False(big != same || big < same || big > same);
        }

        [Fact]
        public void OneNumberReachedByTwoRoutesComparesEqual()
        {
            // Built from a double and got by a division, the two values may hold different
            // mantissa and exponent pairs; the comparisons must still treat them as one number.
            Value a = 1e6;
            Value b = (Value)2e6 / (Value)2;
            Assert.True(a == b && a >= b && a <= b);
            Assert.False(a != b || a > b || a < b);
        }

        [Fact]
        public void GetExponentLogsAnExponentOutOfRangeAndGivesTheLastSuffix()
        {
            // 7 and 309 are in range and log nothing; 310 and 312 are past it, and each such call
            // logs one error naming the exponent, yet still gives the last suffix.
            Assert.Equal("M", Exponent.GetExponent(7).abbr);
            Assert.Equal("Ducn", Exponent.GetExponent(309).abbr);
            Assert.Empty(Host.logs);

            Assert.Equal("Ducn", Exponent.GetExponent(310).abbr);
            (LogType type, string message) = Assert.Single(Host.logs);
            Assert.Equal(LogType.Error, type);
            Assert.Contains("310", message);
            Assert.Equal("Ducn", Exponent.GetExponent(312).abbr);
            Assert.Equal(2, Host.logs.Count);
        }
    }
}
