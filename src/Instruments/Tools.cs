/*
 * Static helpers cover number parsing and checking, decimal truncation, type and property
 * reflection, and word wrapping, while NewNormevioException builds the library exception for
 * callers to throw. A second part links groups of input controls to highlight controls.
 * TSearchInControl holds one group with its highlight control, search callback and optional enum
 * tag, and checks names for clashes on construction. TSearchInSelectedControl subscribes to the
 * Enter event of every grouped control and tracks the group entered last. It paints that group's
 * highlight, raises ControlForSearchEntered when the group changes, and routes Search calls to the
 * group's callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;

namespace Normevio.Instruments
{
    public static class Tools
    {
        /// <summary>
        /// Извлича префикс и цяло положително число от текстовия низ.
        /// </summary>
        /// <param name="str">Текстов низ от който ще се търси префикс и цяло положително число.</param>
        /// <param name="prefix">
        /// Префикс, който ще бъде изваден от подадения стринг 
        /// (ще бъде извлечена част от стринга до първата цифра).
        /// Ако има няколко такива части, те ще бъдат слепени заедно в един стринг.
        /// А ако няма такъв префикс - ще върне: string.Empty.
        /// </param>
        /// <param name="number">
        /// Цяло положително число с максималната стойност - 'long.MaxValue'. 
        /// Ако няма префикс е 0 и другите аргументи също са 0.
        /// </param>
        /// <param name="numLength">
        /// Дължина на намереното цяло положително число. 
        /// Ако няма префикс е 0 и другите аргументи също са 0.
        /// </param>
        public static void GetPrefixAndNumberFromString(string str, out string prefix, out long number,
                                                        out int numLength)
        {
            // All outputs start empty or zero, so null or empty input returns prefix string.Empty,
            // number 0 and length 0.
            prefix = string.Empty;
            number = 0;
            numLength = 0;
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            string strSt = str;
            char chFromStr = ' ';
            // Characters move into the prefix until a run of digits reaches the end of the string;
            // only that final run becomes the number. For "AB12C34", AB goes to the prefix, 12
            // joins it because C follows, then C does too, and the closing 34 gives number 34,
            // numLength 2 and prefix "AB12C".
            while (strSt.Length > 0)
            {
                chFromStr = strSt[0];
                if (!char.IsNumber(chFromStr))
                {
                    prefix += chFromStr;
                    strSt = strSt.Substring(1);
                }
                else
                {
                    int j = 0;
                    for (; j < strSt.Length; j++)
                    {
                        if (!char.IsNumber(strSt[j]))
                        {
                            break;
                        }
                    }

                    // A digit run with more characters after it belongs to the prefix, so a string
                    // that ends with a non-digit, such as "A1B", yields the whole string as prefix
                    // and number 0.
                    if (j < strSt.Length)
                    {
                        prefix = prefix + strSt.Substring(0, j);
                    }
                    else
                    {
                        // A final run beyond long.MaxValue, such as twenty nines, makes TryParse
                        // fail and throws. char.IsNumber also accepts numeric characters that
                        // long.TryParse rejects, and those throw here too.
                        if (!long.TryParse(strSt, out number))
                        {
                            throw NewNormevioException(@"Couldn't parse to long");
                        }
                        numLength = strSt.Length;
                        return;
                    }

                    strSt = strSt.Substring(j);
                }
            }
        }

        /// <summary>
        /// Отрязва дробната част от число.
        /// </summary>
        /// <param name="val">Число, което ще се закръгли.</param>
        /// <param name="fractions">Колко цифри ще остане след десетичната точка при закръглянето.</param>
        public static decimal GetDecimalWithFractions(decimal val, int fractions)
        {
            if (fractions < 0)
            {
                throw NewNormevioException(@"Fractions number is less than 0.");
            }

            decimal result = 0m;
            // With zero fractions the value is cut toward zero too: 2.1 gives 2 and -2.9 gives -2.
            if (fractions == 0)
            {
                result = decimal.Truncate(val);
            }
            else
            {
                // Scaling moves the kept digits to the left of the point, and the cast to long
                // drops the rest toward zero. For example, 3.14159 with 2 gives 314.159, then 314,
                // then 3.14, and -2.987 gives -2.98. The cast throws OverflowException when the
                // scaled value falls outside the long range.
                decimal fractionsC = (decimal) Math.Pow(10, fractions);
                result = ((long) (val*fractionsC))/fractionsC;
                // Formatting with N and the fraction count, then parsing back, gives the result
                // exactly that many decimal places, so 3.1 with 2 comes back as 3.10; both steps
                // use the current culture.
                string d = result.ToString(string.Format("N{0}", fractions));
                decimal.TryParse(d, out result);
            }

            return result;
        }

        public static decimal GetDecimalWithFract(this decimal value, int fractions)
        {
            return GetDecimalWithFractions(value, fractions);
        }

        public static bool AreDecimalFractionsMoreThan(this decimal number, int maxNumFractions)
        {
            if (maxNumFractions < 0)
            {
                throw NewNormevioException("maxNumFractions < 0");
            }

            bool result = false;
            if (maxNumFractions == 0)
            {
                // With zero places allowed, any fractional part counts: 2.5 and -2.5 both differ
                // from their ceiling, while 2.0 does not.
                result = decimal.Ceiling(number) != number;
            }
            else
            {
                // Only the absolute fractional part is kept, so 12.3450 becomes 0.3450 and the
                // sign of a negative value plays no part.
                decimal onlyFract = Math.Abs(number - decimal.Truncate(number));
                if (onlyFract == 0m)
                {
                    result = false;
                }
                else
                {
                    //Математично "0." 2 символа
                    if (onlyFract.ToString().Length == 2)
                    {
                        throw NewNormevioException("fractions.ToString().Length == 2");
                    }

                    //Взимам само дробната част.
                    string fractionsPrecise = onlyFract.ToString().Substring(2);
                    // Substring(2) has already dropped the leading zero and separator. Trailing
                    // zeros are removed because decimal keeps its scale, so 0.3450 counts 3 places
                    // and exceeds a maximum of 2.
                    fractionsPrecise = fractionsPrecise.TrimEnd('0');
                    result = fractionsPrecise.Length > maxNumFractions;
                }
            }

            return result;
        }

        public static bool IsNumberAsIntLongerThan(string text, int length)
        {
            if (string.IsNullOrEmpty(text))
            {
                // Empty or unparsable text is reported as too long, so callers treat it like an
                // over-long number.
                return true;
            }

            decimal number = 0m;
            if (!decimal.TryParse(text, out number))
            {
                return true;
            }

            return IsNumberAsIntLongerThan(number, length);
        }

        public static bool IsNumberAsIntLongerThan(decimal number, int length)
        {
            if (length < 1)
            {
                return true;
            }

            bool resultLonger = false;
            // The count covers the truncated integer part as text, minus sign included. With
            // length 3, -123 gives "-123" (4 characters) and returns true, while 123.99 returns
            // false.
            if (decimal.Truncate(number).ToString().Length > length)
            {
                resultLonger = true;
            }

            return resultLonger;
        }

        /// <summary>
        /// Проверява дали от подадения стринг може да се вземе int. Проверява и за MinValue(int) и MaxValue(int).
        /// </summary>
        /// <param name="text">Стринг, от който може да има вземане на int.</param>
        /// <returns>True - Ако подаденият стринг може да се конвертира до int. False - Инак.</returns>
        public static bool CanStringBeConvertedToInt(string text)
        {
            bool result = false;
            // ReSharper disable once PossibleNullReferenceException
            text = !string.IsNullOrEmpty(text) ? text.Trim() : string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                int n = 0;
                // NumberStyles.Number lets the current culture's thousands separators, a decimal
                // point and signs through, so in en-US "1,234" returns true. A value with a
                // nonzero fraction or outside the int range makes TryParse fail.
                if (int.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out n)
                    &&
                    n >= int.MinValue && n <= int.MaxValue)
                {
                    result = true;
                }
            }

            return result;
        }

        internal static NormevioLibException NewNormevioException(string error)
        {
            // Only builds the exception; each caller throws it.
            return new NormevioLibException(error);
        }

        public static string GetPropertyName<P, T>(Expression<Func<P, T>> expression)
        {
            // The lambda body must be a plain member access: x => x.Name returns "Name". A body
            // wrapped in a conversion, as when a value-type property is returned as object, is not
            // a MemberExpression, and the cast throws InvalidCastException.
            var memberExpression = (MemberExpression) expression.Body;
            return memberExpression.Member.Name;
        }

        public static Type GetBaseType(this object obj)
        {
            obj.ExcIfNull();
            return GetBaseType(obj.GetType());
        }

        public static Type GetBaseType(this Type t)
        {
            Type baseType = t;
            Type objectType = typeof (object);
            // Climbs the inheritance chain and stops just below object, returning the topmost
            // ancestor. For UStatusBar that is MarshalByRefObject; object itself or an interface
            // is returned unchanged.
            while (baseType.BaseType != null && baseType.BaseType != objectType)
            {
                baseType = baseType.BaseType;
            }

            return baseType;
        }

        //http://stackoverflow.com/questions/3796209/string-replace-and-word-wrap-in-c-sharp -----------------------
        public static string WordWrap(string text, int maxCharsPerLine)
        {
            // Text shorter than the limit, text that IsEmpty reports, or a limit below 1 is
            // returned as given; text exactly as long as the limit still goes through the loop.
            if (text.IsEmpty() || maxCharsPerLine < 1 || text.Length < maxCharsPerLine)
            {
                return text;
            }

            var result = new StringBuilder();
            int nextPos;
            // Each pass handles one segment that ends at the next existing line break. nextPos
            // points past that break, or to the end when none is left, so the original breaks are
            // kept.
            for (int pos = 0; pos < text.Length; pos = nextPos)
            {
                int endOfLine = text.IndexOf(Environment.NewLine, pos);
                if (endOfLine == -1)
                {
                    nextPos = endOfLine = text.Length;
                }
                else
                {
                    nextPos = endOfLine + Environment.NewLine.Length;
                }

                // Process text to wrap
                if (endOfLine > pos)
                {
                    // A segment longer than the limit is cut with BreakLine, and whitespace after
                    // each cut is skipped. For "aaa bbb ccc" with a limit of 7, BreakLine returns
                    // 7, "aaa bbb" is written, the space is skipped and "ccc" goes on its own
                    // line.
                    do
                    {
                        int len = endOfLine - pos;
                        if (len > maxCharsPerLine)
                        {
                            len = BreakLine(text, pos, maxCharsPerLine);
                        }

                        result.Append(text, pos, len);
                        result.Append(Environment.NewLine);

                        //* Skip whitespace
                        pos += len;
                        while (pos < endOfLine && char.IsWhiteSpace(text[pos]))
                        {
                            pos++;
                        }
                    } while (endOfLine > pos);
                }
                else
                {
                    // An empty segment, such as the one between two consecutive line breaks,
                    // becomes a blank line.
                    result.Append(Environment.NewLine);
                }
            }

            // Every written line was followed by a separator, so the last step hands the result to
            // GetWithRemovedOnEnd with Environment.NewLine.
            return result.ToString().GetWithRemovedOnEnd(Environment.NewLine);
        }

        /// <summary>
        /// Callers reach this only when the segment is longer than max, so index pos + max always
        /// lies inside the text.
        /// </summary>
        private static int BreakLine(string text, int pos, int max)
        {
            // Find last whitespace in line
            int i = max;
            // The search starts at the character just past the limit, so whitespace there means
            // the first max characters fit exactly.
            while (i >= 0 && !char.IsWhiteSpace(text[pos + i]))
            {
                i--;
            }

            // If no whitespace found, break at maximum length
            if (i < 0)
            {
                return max;
            }

            // Find start of whitespace
            while (i >= 0 && char.IsWhiteSpace(text[pos + i]))
            {
                i--;
            }

            // Return length of text before whitespace
            return i + 1;
        }

        public static bool IsNumberLongerThan(decimal number, int length)
        {
            // Same check as IsNumberAsIntLongerThan for a decimal: the integer part as text, minus
            // sign included, and any length below 1 reports true.
            if (length < 1)
            {
                return true;
            }

            bool resultLonger = false;
            if (decimal.Truncate(number).ToString().Length > length)
            {
                resultLonger = true;
            }

            return resultLonger;
        }
    }
}

namespace Normevio.Instruments
{
    public class TSearchInSelectedControl
    {
        /// <summary>
        /// Groups given to the constructor; CheckControls has made their control names and
        /// highlight names unique across the whole list.
        /// </summary>
        private List<TSearchInControl> searchInControls { get; set; }
        /// <summary>
        /// Group whose control was entered last, or null before any entry and after
        /// DeSelectCurrentControlForSearch.
        /// </summary>
        private TSearchInControl currentEnteredControl { get; set; }

        /// <summary>
        /// Raised only when focus moves into a different group, not on every Enter.
        /// </summary>
        public event EventHandler ControlForSearchEntered;

        /// <summary>
        /// Възвръща указаната в TSearchInControl-стойност за избрания контрол.
        /// Използва се в случая, когато искаме да поставим в конструктора ръчно избран контрол,
        /// и трябва да знаем по време на изпълнение кой е той, за да работим със съответната му стойност.
        /// </summary>
        public Enum SelectedControlEnumValue
        {
            get
            {
                currentEnteredControl.ExcIfNull();
                // Enum values are compared by name as text, so a group built without an enum value
                // holds the NoAddedValue marker and throws here.
                if (currentEnteredControl.EnumValueForSelected.ToString() ==
                    TSearchInControl.SearchInControlDefEnumValue.NoAddedValue.ToString())
                {
                    throw Tools.NewNormevioException(string.Format(
                        "За избран контрол с име '{0}' не е била подадена enum стойност, която да бъде извлечена за него.",
                        currentEnteredControl.ControlToChangeColor.Name));
                }

                return currentEnteredControl.EnumValueForSelected;
            }
        }

        public TSearchInSelectedControl(List<TSearchInControl> searchInControls) : this(searchInControls, true)
        {
        }

        private readonly Color COLOR_NOT_SELECTED_CONTROL = Color.Transparent;
        private readonly Color COLOR_SELECTED_CONTROL = Color.FromArgb(0, 192, 0);

        /// <summary>
        /// Констр.
        /// </summary>
        /// <param name="searchInControls">
        /// Списък от контроли, които могат да бъдат избирани и по време на търсене ще се търси така в тях,.
        /// </param>
        public TSearchInSelectedControl(List<TSearchInControl> searchInControls, bool selectFirstControl)
        {
            CheckControls(searchInControls);

            this.searchInControls = searchInControls;
            foreach (TSearchInControl searchInControl in this.searchInControls)
            {
                foreach (Control cc in searchInControl.ControlsToBeEntered)
                {
                    // Every control of every group gets the same handler, which finds its group by
                    // the control's Name.
                    cc.Enter += ControlToBeEntered_Enter;
                }
            }

            if (selectFirstControl)
            {
                // The handler is called directly with the first control and paints its group as
                // selected. No outside handler can be attached to ControlForSearchEntered yet, so
                // the event reaches no one here.
                ControlToBeEntered_Enter(this.searchInControls.First().ControlsToBeEntered.First(), new EventArgs());
            }
            else
            {
                this.searchInControls.ForEach((c) => { SetControlForPaintBgrColor(c.ControlToChangeColor, COLOR_NOT_SELECTED_CONTROL); });
            }
        }

        private void CheckControls(List<TSearchInControl> searchInControls)
        {
            searchInControls.ExcIfNullOrEmpty();
            foreach (TSearchInControl sInControl in searchInControls)
            {
                foreach (Control control in sInControl.ControlsToBeEntered)
                {
                    // Names are compared, not references: a control name found in more than one
                    // group throws, as does a highlight name used by two groups.
                    if (searchInControls.Count(o => o.ControlsToBeEntered.FirstOrDefault(c => c.Name == control.Name) != null) > 1)
                    {
                        throw Tools.NewNormevioException(string.Format(
                            "В подадения List<SearchInControl> контрол с име {0} участва повече от веднъж.",
                            control.Name));
                    }
                }

                if (searchInControls.Count(c => c.ControlToChangeColor.Name == sInControl.ControlToChangeColor.Name) > 1)
                {
                    throw Tools.NewNormevioException(string.Format(
                        "В подадения List<SearchInControl> searchInControls контрол с име {0} (който си променя цвета) участва повече от веднъж.",
                        sInControl.ControlToChangeColor.Name));
                }
            }
        }

        private void ControlToBeEntered_Enter(object sender, EventArgs e)
        {
            sender.ExcIfNull();
            // The group is found by the entering control's Name, which relies on the uniqueness
            // checked in CheckControls.
            TSearchInControl csCtrl = searchInControls.FirstOrDefault(o => o.ControlsToBeEntered.FirstOrDefault(c => c.Name == (sender as Control).Name) != null);
            csCtrl.ExcIfNull();
            // Entering another control of the current group changes nothing, because Equals
            // compares groups by their control names; only a move to a new group repaints all
            // highlights and raises the event.
            if (currentEnteredControl == null || !currentEnteredControl.Equals(csCtrl))
            {
                currentEnteredControl = csCtrl;
                foreach (TSearchInControl searchInControl in searchInControls)
                {
                    if (searchInControl != currentEnteredControl)
                    {
                        SetControlForPaintBgrColor(searchInControl.ControlToChangeColor, COLOR_NOT_SELECTED_CONTROL);
                    }
                    else
                    {
                        SetControlForPaintBgrColor(searchInControl.ControlToChangeColor, COLOR_SELECTED_CONTROL);
                    }
                }

                ControlForSearchEntered?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Търси в контрола за търсене.
        /// </summary>
        /// <param name="str">Това е стринга, който ще бъде търсен.</param>
        /// <returns>True - Ако има селектирани контроли; False - Инак.</returns>
        public bool Search(string str)
        {
            bool result = currentEnteredControl != null;
            if (currentEnteredControl != null)
            {
                currentEnteredControl.SearchFunction(str);
            }

            return result;
        }

        private void SetControlForPaintBgrColor(Control ctrl, Color bgrColor)
        {
            ctrl.ExcIfNull();
            bgrColor.ExcIfNull();
            ctrl.BackColor = bgrColor;
        }

        public void DeSelectCurrentControlForSearch()
        {
            if (currentEnteredControl != null)
            {
                SetControlForPaintBgrColor(currentEnteredControl.ControlToChangeColor, COLOR_NOT_SELECTED_CONTROL);
                // After this, entering any control, even one from the previous group, selects its
                // group again and raises the event.
                currentEnteredControl = null;
            }
        }
    }

    /// <summary>
    /// Помощен клас за контролите, които ще бъдат избиране при търсене с един търсач.
    /// За този клас със спелинг ctrl - контрол; c - клас.
    /// </summary>
    public class TSearchInControl
    {
        /// <summary>
        /// Controls whose Enter event selects this group; their names are unique within the list.
        /// </summary>
        internal List<Control> ControlsToBeEntered { get; private set; }
        /// <summary>
        /// Control painted to show selection; it may not share a name with any control in
        /// ControlsToBeEntered.
        /// </summary>
        internal Control ControlToChangeColor { get; private set; }
        internal Enum EnumValueForSelected { get; private set; }
        internal Action<string> SearchFunction { get; private set; }

        /// <summary>
        /// The single-control forms wrap the control in a new one-item list and pass it to the list
        /// constructors.
        /// </summary>
        public TSearchInControl(Control ctrl, Control itsPnl, Action<string> searchMethod)
            : this(new List<Control>() {ctrl}, itsPnl, searchMethod)
        {
        }

        public TSearchInControl(Control ctrl, Control itsPnl, Action<string> searchMethod, Enum selectedValue)
            : this(new List<Control>() {ctrl}, itsPnl, searchMethod, selectedValue)
        {
        }

        public TSearchInControl(List<Control> ctrls, Control itsPnl, Action<string> searchMethod) : this(ctrls, itsPnl,
            searchMethod, TSearchInControl.SearchInControlDefEnumValue.NoAddedValue)
        {
        }

        public TSearchInControl(List<Control> ctrls, Control itsPnl, Action<string> searchMethod,
            Enum selectedValue)
        {
            searchMethod.ExcIfNull();
            CheckControls(ctrls, itsPnl);

            this.ControlsToBeEntered = ctrls;
            this.ControlToChangeColor = itsPnl;
            this.EnumValueForSelected = selectedValue;
            this.SearchFunction = searchMethod;
        }

        private void CheckControls(List<Control> ctrls, Control pnl)
        {
            ctrls.ExcIfNullOrEmpty();
            pnl.ExcIfNull();
            if (ctrls.FirstOrDefault(c => c.Name == pnl.Name) != null)
            {
                throw Tools.NewNormevioException(string.Format(
                    @"Панел (за смяна на цвета) с име '{0}' участва и като контрол за избиране!", pnl.Name));
            }

            if (ctrls.Count > 1)
            {
                foreach (Control ctrl in ctrls)
                {
                    // Each name must occur once: for a list A, B, A, the first A already counts 2
                    // and throws.
                    if (ctrls.Count(c => c.Name == ctrl.Name) > 1)
                    {
                        throw Tools.NewNormevioException(
                            string.Format(@"Контрол с име '{0}' участва повече от веднъж като възможен за избиране.",
                                ctrl.Name));
                    }
                }
            }
        }

        public override bool Equals(object obj)
        {
            bool result = false;
            if (obj != null && obj is TSearchInControl)
            {
                TSearchInControl sInCtrl = obj as TSearchInControl;
                // Two groups are equal when their enterable control names match as sets; the
                // highlight control, enum value and search callback are ignored. Lists A, B and B,
                // A compare equal.
                if (sInCtrl.ControlsToBeEntered.Count == this.ControlsToBeEntered.Count)
                {
                    result = true;
                    foreach (Control ctrlToBeEntered in sInCtrl.ControlsToBeEntered)
                    {
                        if (this.ControlsToBeEntered.FirstOrDefault(c => c.Name == ctrlToBeEntered.Name) == null)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        internal enum SearchInControlDefEnumValue
        {
            NoAddedValue = -9999,
        }
    }
}
