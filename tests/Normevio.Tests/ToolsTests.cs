/*
 * Tests Tools and EnumTools by their results. The helpers split a trailing number from text, cut
 * decimals and count their fractions, measure how long numbers are, check int conversion, name
 * properties from expressions, find base types, wrap words, and describe and list enums. Tests
 * that parse or print numbers set en-US first. Edge cases pin the exception expected for bad
 * input.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Normevio.Instruments;
using Xunit;

namespace Normevio.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void ToolsWorkOnNumbersTextsAndTypes()
        {
            Ui.EnUs();
            // The number is the trailing run of digits: AB12C034 splits into AB12C, 34 and length
            // 3, which keeps the leading zero of 034.
            Tools.GetPrefixAndNumberFromString("AB12C034", out string prefix, out long number, out int length);
            Assert.Equal(("AB12C", 34L, 3), (prefix, number, length));
            // Fractions are cut, not rounded: 1.239 to two places is 1.23.
            Assert.Equal(1.23m, Tools.GetDecimalWithFractions(1.239m, 2));
            Assert.True(1.234m.AreDecimalFractionsMoreThan(2));
            Assert.True(Tools.IsNumberAsIntLongerThan("12345", 4));
            Assert.True(Tools.IsNumberLongerThan(1234.5m, 3));
            // In en-US the comma is a thousands separator, so 1,234 counts as an int.
            Assert.True(Tools.CanStringBeConvertedToInt("1,234"));
            Assert.Equal("Count", Tools.GetPropertyName<Article, int>(a => a.Count));
            Assert.Equal(typeof(StockBase), new Stock().GetBaseType());
            // Breaks at the last space within width 10 and inserts the platform newline.
            Assert.Equal("the quick" + Environment.NewLine + "brown fox", Tools.WordWrap("the quick brown fox", 10));
        }

        [Fact]
        public void PrefixAndNumberEdgeCases()
        {
            // Empty text, or text without digits, gives the whole text as prefix, with number 0
            // and length 0.
            Tools.GetPrefixAndNumberFromString("", out string prefix, out long number, out int length);
            Assert.Equal(("", 0L, 0), (prefix, number, length));
            Tools.GetPrefixAndNumberFromString("ABC", out prefix, out number, out length);
            Assert.Equal(("ABC", 0L, 0), (prefix, number, length));
            // Twenty digits do not fit in a long, so this throws instead of overflowing.
            Assert.Throws<NormevioLibException>(() => Tools.GetPrefixAndNumberFromString("A99999999999999999999", out _, out _, out _));
        }

        /// <summary>
        /// Negative values are cut toward zero too: -2.9 becomes -2, and -1.239 becomes -1.23.
        /// </summary>
        [Theory]
        [InlineData("2.1", 0, "2")]
        [InlineData("-2.9", 0, "-2")]
        [InlineData("-1.239", 2, "-1.23")]
        [InlineData("1234.5678", 3, "1234.567")]
        public void DecimalIsCutToItsFractions(string value, int fractions, string expected)
        {
            Ui.EnUs();
            Assert.Equal(decimal.Parse(expected), Tools.GetDecimalWithFractions(decimal.Parse(value), fractions));
        }

        /// <summary>
        /// Trailing zeros do not count: 1.500 has one real fraction digit, so it is not more than
        /// 1, while -1.25 has two.
        /// </summary>
        [Theory]
        [InlineData("1.500", 1, false)]
        [InlineData("2.5", 0, true)]
        [InlineData("3", 0, false)]
        [InlineData("-1.25", 1, true)]
        [InlineData("7", 2, false)]
        public void FractionDigitsAreCountedWithoutTrailingZeros(string value, int max, bool more)
        {
            Ui.EnUs();
            Assert.Equal(more, decimal.Parse(value).AreDecimalFractionsMoreThan(max));
        }

        [Fact]
        public void NegativeFractionCountsAreRejected()
        {
            // Both helpers reject a negative count of fractions.
            Assert.Throws<NormevioLibException>(() => Tools.GetDecimalWithFractions(1m, -1));
            Assert.Throws<NormevioLibException>(() => 1m.AreDecimalFractionsMoreThan(-1));
        }

        [Fact]
        public void NumberLengthCountsTheSignAndRejectsBadText()
        {
            Ui.EnUs();
            // Only the integer part counts, and the sign counts with it: -123 is four characters,
            // and 123.9 is three; text that is no number, empty included, counts as longer.
            Assert.True(Tools.IsNumberAsIntLongerThan("-123", 3));
            Assert.False(Tools.IsNumberAsIntLongerThan(123.9m, 3));
            Assert.True(Tools.IsNumberAsIntLongerThan("abc", 5));
            Assert.True(Tools.IsNumberAsIntLongerThan("", 5));
            Assert.True(Tools.IsNumberAsIntLongerThan(1m, 0));
            Assert.False(Tools.IsNumberLongerThan(-12m, 3));
            Assert.True(Tools.IsNumberLongerThan(1m, 0));
        }

        /// <summary>
        /// Spaces around the digits are allowed; 2147483648 is one past int.MaxValue, and decimals
        /// and null are refused.
        /// </summary>
        [Theory]
        [InlineData(" 12 ", true)]
        [InlineData("2147483648", false)]
        [InlineData("1.5", false)]
        [InlineData(null, false)]
        public void IntConversionCheck(string text, bool can)
        {
            Ui.EnUs();
            Assert.Equal(can, Tools.CanStringBeConvertedToInt(text));
        }

        [Fact]
        public void PropertyNameAndBaseTypeEdgeCases()
        {
            // The body must be a plain member access; a.Count + 1 throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => Tools.GetPropertyName<Article, int>(a => a.Count + 1));
            // object and an interface type return themselves, and a null instance throws.
            Assert.Equal(typeof(object), typeof(object).GetBaseType());
            Assert.Equal(typeof(IList), typeof(IList).GetBaseType());
            Assert.Throws<NormevioLibException>(() => ((object)null).GetBaseType());
        }

        [Fact]
        public void WordWrapKeepsLineBreaksAndLeavesShortTextAlone()
        {
            string nl = Environment.NewLine;
            Assert.Equal("short", Tools.WordWrap("short", 10));
            // Each existing line is wrapped on its own, blank lines are kept, and a word longer
            // than the width is cut at the width.
            Assert.Equal("abcdefgh" + nl + "ij", Tools.WordWrap("abcdefghij", 8));
            Assert.Equal("one two" + nl + "three" + nl + nl + "four", Tools.WordWrap("one two three" + nl + nl + "four", 7));
        }

        [Fact]
        public void EnumToolsDescribeNameParseAndList()
        {
            // GetDescription returns a value's set text, GetName its member name, and
            // GetEnumFromValue parses the name back.
            Assert.Equal("Първа", ShiftsEnum.First.GetDescription());
            Assert.Equal("Second", ShiftsEnum.Second.GetName());
            Assert.Equal(ShiftsEnum.Third, EnumTools.GetEnumFromValue(typeof(ShiftsEnum), "Third"));
            // A type lists every value in declared order with its description, and a given list
            // keeps its own order.
            var all = EnumTools.EnumTypeToKeyValueList(typeof(ShiftsEnum)).Cast<KeyValuePair<Enum, string>>();
            Assert.Equal(new[] { "Редовна", "Първа", "Втора", "Трета", "Неопределена" }, all.Select(p => p.Value));
            var some = EnumTools.EnumTypeToKeyValueList(new List<ShiftsEnum> { ShiftsEnum.Third, ShiftsEnum.First }).Cast<KeyValuePair<Enum, string>>();
            Assert.Equal(new Enum[] { ShiftsEnum.Third, ShiftsEnum.First }, some.Select(p => p.Key));
            Assert.Equal(5, EnumTools.GetEnumValuesAsList<ShiftsEnum>(typeof(ShiftsEnum)).Count);
        }

        [Fact]
        public void EnumToolsRejectWhatIsNoEnum()
        {
            Assert.Equal("Yes", AnswerEnum.Yes.GetDescription());
            // An undefined value such as 7 throws, as do non-enum types, null, empty lists, lists
            // of non-enums, and a type that differs from T.
            Assert.Throws<NormevioLibException>(() => ((ShiftsEnum)7).GetDescription());
            Assert.Throws<NormevioLibException>(() => EnumTools.EnumTypeToKeyValueList(typeof(string)));
            Assert.Throws<NormevioLibException>(() => EnumTools.EnumTypeToKeyValueList((Type)null));
            Assert.Throws<NormevioLibException>(() => EnumTools.EnumTypeToKeyValueList(new List<ShiftsEnum>()));
            Assert.Throws<NormevioLibException>(() => EnumTools.EnumTypeToKeyValueList(new List<int> { 1 }));
            Assert.Throws<NormevioLibException>(() => EnumTools.GetEnumValuesAsList<ShiftsEnum>(typeof(AnswerEnum)));
        }
    }
}
