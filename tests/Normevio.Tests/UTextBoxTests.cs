/*
 * Drives a UTextBox through simulated typing, focus changes and Enter or Escape keys. The tests
 * check that accepted input is reformatted according to FieldType and uDigs, that out-of-range,
 * malformed or vetoed input is refused, and that a refusal brings back the last accepted value.
 * Each test shows the box with Ui.Show, sometimes next to a plain TextBox that focus can move to,
 * and disposes the shown UI when the using block ends. Text is what the box displays, uText is the
 * value it keeps, and HasError marks the latest rejection.
 */
using System;
using System.Windows.Forms;
using Normevio.Controls;
using Xunit;

namespace Normevio.Tests
{
    public class UTextBoxTests
    {
        [Fact]
        public void EntryIsFormattedValidatedRejectedAndRestored()
        {
            // Ui.EnUs runs first in each test whose expected text has comma group separators or
            // English day and month names.
            Ui.EnUs();
            var box = new UTextBox { uLText = "Брой", uType = FieldType.Int32, MinValue = 1, MaxValue = 5000 };
            var next = new TextBox();
            using (Ui.Show(box, next))
            {
                // This is a veto from outside the box: the handler cancels when uText reads "13",
                // which lies inside the 1 to 5000 range, so the rejection at the Enter below comes
                // from this handler and not from the limits.
                box.Validating += (s, e) => e.Cancel = box.uText == "13";
                Assert.Equal("Брой", box.uLabel.Text);

                Ui.Type(box, "1234");
                Ui.Focus(next);
                // Leaving the box accepts 1234, and both the display and the kept value gain the
                // group separator.
                Assert.Equal("1,234", box.Text);
                Assert.Equal("1,234", box.uText);

                // 9999 is above MaxValue 5000, so leaving is refused: focus stays in the inner
                // uTextBox and uText keeps 1,234.
                Ui.Type(box, "9999");
                Ui.Focus(next);
                Assert.Equal("1,234", box.uText);
                Assert.True(box.HasError);
                Assert.True(box.uTextBox.Focused);

                Ui.Type(box, "13");
                // Enter validates without moving focus, and after the veto the displayed text also
                // returns to 1,234.
                Ui.Key(box.uTextBox, '\r');
                Assert.Equal("1,234", box.Text);
                Assert.Equal("1,234", box.uText);

                // Escape restores 1,234 even though uText was just assigned 77.
                box.uText = "77";
                Ui.Key(box.uTextBox, (char)27);
                Assert.Equal("1,234", box.uText);
            }
        }

        /// <summary>
        /// With Digits.D0, 2.5 shows as 2. A Date uses the long date form with D0 and the full date
        /// and time with Undefined. A phone keeps only its digits and drops the leading zero, so
        /// 088-123 4567 becomes 881234567.
        /// </summary>
        [Theory]
        [InlineData(FieldType.Decimal, Digits.D2, "1234.5", "1,234.50")]
        [InlineData(FieldType.Decimal, Digits.D0, "2.5", "2")]
        [InlineData(FieldType.Int64, Digits.D0, "1234567", "1,234,567")]
        [InlineData(FieldType.Int16, Digits.D0, "-1200", "-1,200")]
        [InlineData(FieldType.Byte, Digits.D0, "255", "255")]
        [InlineData(FieldType.Date, Digits.D0, "3/2/2026", "Monday, March 2, 2026")]
        [InlineData(FieldType.Date, Digits.Undefined, "3/2/2026", "3/2/2026 12:00:00 AM")]
        [InlineData(FieldType.Phone, Digits.Undefined, "088-123 4567", "881234567")]
        [InlineData(FieldType.eMail, Digits.D0, "ivan.petrov@firma.bg", "ivan.petrov@firma.bg")]
        [InlineData(FieldType.String, Digits.D0, "Склад 1", "Склад 1")]
        public void EachTypeFormatsTheAcceptedValue(FieldType type, Digits digits, string typed, string shown)
        {
            Ui.EnUs();
            var box = new UTextBox { uType = type };
            box.uDigs = digits;
            using (Ui.Show(box))
            {
                Ui.Type(box, typed);
                Ui.Key(box.uTextBox, '\r');
                Assert.Equal(shown, box.Text);
                Assert.False(box.HasError);
            }
        }

        /// <summary>
        /// Both MinValue 10 and MaxValue 20 are accepted. A rejected entry puts back the 15 set
        /// before typing, and Decimal 20.004 passes the maximum and shows as 20.
        /// </summary>
        [Theory]
        [InlineData(FieldType.Int32, "10", "10", true)]
        [InlineData(FieldType.Int32, "20", "20", true)]
        [InlineData(FieldType.Int32, "9", "15", false)]
        [InlineData(FieldType.Int32, "21", "15", false)]
        [InlineData(FieldType.Int32, "abc", "15", false)]
        [InlineData(FieldType.Byte, "256", "15", false)]
        [InlineData(FieldType.Decimal, "20.004", "20", true)]
        public void RangeLimitsAreInclusiveAndBadInputIsRejected(FieldType type, string typed, string shown, bool accepted)
        {
            Ui.EnUs();
            var box = new UTextBox { uType = type, MinValue = 10, MaxValue = 20 };
            using (Ui.Show(box))
            {
                box.Text = "15";
                Ui.Type(box, typed);
                Ui.Key(box.uTextBox, '\r');
                Assert.Equal(shown, box.Text);
                Assert.Equal(!accepted, box.HasError);
            }
        }

        [Theory]
        [InlineData(FieldType.eMail, "Ivan@firma.bg")]
        [InlineData(FieldType.eMail, "ivan@")]
        [InlineData(FieldType.String, "ab")]
        [InlineData(FieldType.Phone, "088-12ab")]
        public void EmailPatternMinLengthAndPhoneRejectBadInput(FieldType type, string typed)
        {
            // No culture is set here because only rejection is checked. An uppercase letter or a
            // missing domain fails the eMail pattern, two characters fall under MinLength 3, and
            // letters fail Phone. uText keeps the address set first, whatever the type.
            var box = new UTextBox { uType = type, MinLength = 3 };
            using (Ui.Show(box))
            {
                box.Text = "old@firma.bg";
                Ui.Type(box, typed);
                Ui.Key(box.uTextBox, '\r');
                Assert.Equal("old@firma.bg", box.uText);
                Assert.True(box.HasError);
            }
        }

        [Fact]
        public void EmptyUnboundNumberIsAcceptedAndLeavingAFirstBadValueIsNotBlocked()
        {
            // The box is Int32 with only MaxValue 5. An empty entry raises no error. A first bad
            // value of 6, above the limit, does not hold focus the way 9999 does in the first
            // test, and uText stays empty.
            var box = new UTextBox { uType = FieldType.Int32, MaxValue = 5 };
            var next = new TextBox();
            using (Ui.Show(box, next))
            {
                Ui.Type(box, "");
                Ui.Key(box.uTextBox, '\r');
                Assert.False(box.HasError);

                Ui.Type(box, "6");
                Ui.Focus(next);
                Assert.True(next.Focused);
                Assert.Equal("", box.uText);
            }
        }
    }
}
