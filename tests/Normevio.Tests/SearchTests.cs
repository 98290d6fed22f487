/*
 * Tests the search helpers as a calling program would use them. A TSearchInSelectedControl built
 * from TSearchInControl groups tracks the group entered last, highlights that group's panel and
 * sends Search text to that group's action. ArticleFilter checks the matching rules of the
 * ASearchFilter base on text, client-code patterns and typed values. The controls are shown
 * through Ui so that focus changes raise real Enter events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Normevio.Instruments;
using Normevio.Interfaces;
using Xunit;

namespace Normevio.Tests
{
    /// <summary>
    /// Supplies the enum value each group carries; SelectedControlEnumValue returns the value of
    /// the selected group.
    /// </summary>
    public enum Column { Name, Code }

    /// <summary>The calling program's filter.</summary>
    public class ArticleFilter : ASearchFilter
    {
        /// <summary>
        /// Passes the text straight to the base, so every rule tested below belongs to
        /// ASearchFilter.F.
        /// </summary>
        public ArticleFilter(string src) : base(src) { }
    }

    public class SearchTests
    {
        [Fact]
        public void SearchGoesToTheLastEnteredGroupAndHighlightsItsPanel()
        {
            var name = new TextBox { Name = "name" };
            var code = new TextBox { Name = "code" };
            var code2 = new TextBox { Name = "code2" };
            var namePanel = new Panel { Name = "namePanel" };
            var codePanel = new Panel { Name = "codePanel" };
            var searched = new List<string>();
            int entered = 0;
            // The controls must be shown and messages pumped, or Focus raises no Enter events and
            // the selection never moves.
            using (Ui.Show(name, code, code2, namePanel, codePanel))
            {
                // The second group watches two boxes that share codePanel; each action records its
                // group and text, so the test can see which group ran.
                var search = new TSearchInSelectedControl(new List<TSearchInControl>
                {
                    new TSearchInControl(name, namePanel, s => searched.Add("name " + s), Column.Name),
                    new TSearchInControl(new List<Control> { code, code2 }, codePanel, s => searched.Add("code " + s), Column.Code),
                });
                search.ControlForSearchEntered += (s, e) => entered++;
                // Before any focus change, the first group already counts as selected and its
                // panel is green (0, 192, 0).
                Assert.Equal(Column.Name, search.SelectedControlEnumValue);
                Assert.Equal(Color.FromArgb(0, 192, 0), namePanel.BackColor);

                // Moving from code to code2 stays inside one group, so ControlForSearchEntered
                // fires once and entered ends at 1.
                Ui.Focus(code);
                Ui.Focus(code2);
                Assert.Equal(1, entered);
                Assert.Equal(Column.Code, search.SelectedControlEnumValue);
                Assert.Equal(Color.FromArgb(0, 192, 0), codePanel.BackColor);
                // Selecting a group resets the previous panel to Transparent, so only one panel
                // stays highlighted.
                Assert.Equal(Color.Transparent, namePanel.BackColor);
                Assert.True(search.Search("12"));
                Assert.Equal(new[] { "code 12" }, searched);

                // Once deselected, Search returns false without calling any action, and reading
                // the enum value throws.
                search.DeSelectCurrentControlForSearch();
                Assert.Equal(Color.Transparent, codePanel.BackColor);
                Assert.False(search.Search("13"));
                Assert.Throws<NormevioLibException>(() => search.SelectedControlEnumValue);
            }
        }

        [Fact]
        public void DuplicateNamesAndMissingValuesAreRejected()
        {
            var a = new TextBox { Name = "a" };
            var a2 = new TextBox { Name = "a" };
            var b = new TextBox { Name = "b" };
            var panel = new Panel { Name = "p" };
            var panel2 = new Panel { Name = "p2" };
            Action<string> none = s => { };
            // A group with two controls of the same Name, a panel used as its own control, or a
            // null action each throw.
            Assert.Throws<NormevioLibException>(() => new TSearchInControl(new List<Control> { a, a2 }, panel, none));
            Assert.Throws<NormevioLibException>(() => new TSearchInControl(panel, panel, none));
            Assert.Throws<NormevioLibException>(() => new TSearchInControl(a, panel, null));
            // Across groups, a control Name used twice, one panel shared by two groups, or an
            // empty list is rejected.
            Assert.Throws<NormevioLibException>(() => new TSearchInSelectedControl(new List<TSearchInControl>
                { new TSearchInControl(a, panel, none), new TSearchInControl(a2, panel2, none) }));
            Assert.Throws<NormevioLibException>(() => new TSearchInSelectedControl(new List<TSearchInControl>
                { new TSearchInControl(a, panel, none), new TSearchInControl(b, panel, none) }));
            Assert.Throws<NormevioLibException>(() => new TSearchInSelectedControl(new List<TSearchInControl>()));

            var search = new TSearchInSelectedControl(new List<TSearchInControl> { new TSearchInControl(a, panel, none) });
            Assert.Throws<NormevioLibException>(() => search.SelectedControlEnumValue);
            // With false as the second argument, Search returns false on a fresh instance, unlike
            // the first test, where the first group was selected from the start.
            search = new TSearchInSelectedControl(new List<TSearchInControl> { new TSearchInControl(b, panel2, none) }, false);
            Assert.False(search.Search("x"));
        }

        [Fact]
        public void FilterMatchesContainsStartsWithAndClientPart()
        {
            // Plain text matches anywhere in the value, ignoring case: ЛТ is found in Болт.
            Assert.True(new ArticleFilter("ЛТ").F("Болт"));
            // A trailing % makes the text a starts-with test, so бо% matches Болт but not аБолт.
            Assert.True(new ArticleFilter("бо%").F("Болт"));
            Assert.False(new ArticleFilter("бо%").F("аБолт"));
            // Two digits, %, one digit form a client-part pattern: the first two digits must be 12
            // and the seventh character 3, as in 120000300000; 120000400000 has a 4 there.
            Assert.True(new ArticleFilter("12%3").F(120000300000L));
            Assert.False(new ArticleFilter("12%3").F(120000400000L));
        }

        /// <summary>
        /// 1200003 is the shortest value with a seventh digit, and it matches. 120003 has no
        /// seventh digit. 1%3, 12%34 and ab%3 do not fit the two-digit, %, one-digit form, so none
        /// of them match.
        /// </summary>
        [Theory]
        [InlineData("12%3", "1200003", true)]
        [InlineData("12%3", "120003", false)]
        [InlineData("1%3", "100000300000", false)]
        [InlineData("12%34", "120000300000", false)]
        [InlineData("ab%3", "ab0000300000", false)]
        public void ClientPartNeedsTwoDigitsAndOneDigitAtTheSeventhPlace(string filter, string value, bool match)
        {
            Assert.Equal(match, new ArticleFilter(filter).F(value));
        }

        [Fact]
        public void FilterReadsEachSupportedTypeAndRejectsOthers()
        {
            // The culture is fixed because decimals and dates are matched on their en-US text.
            Ui.EnUs();
            var filter = new ArticleFilter("2");
            Assert.True(filter.F((byte)2));
            Assert.True(filter.F((short)12));
            Assert.True(filter.F(20));
            Assert.True(filter.F(2L));
            Assert.True(filter.F(2.5m));
            Assert.True(filter.F('2'));
            Assert.True(filter.F(new DateTime(2024, 3, 5, 13, 0, 0)));
            // In en-US text the hour 13 reads as 1 PM, so the filter 13 misses, while 2 matches
            // elsewhere in the text.
            Assert.False(new ArticleFilter("13").F(new DateTime(2024, 3, 5, 13, 0, 0)));
            // null gives false, but a double is not an accepted type, so it throws instead of
            // returning false.
            Assert.False(filter.F(null));
            Assert.Throws<NormevioLibException>(() => filter.F(2.0));
        }
    }
}
