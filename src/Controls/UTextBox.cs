using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design;
using Normevio.Permissions;
using Normevio.Configurations;

namespace Normevio.Controls
{
    /// <summary>
    /// ВНИМАНИЕ! При бавене на нов тип да не се пропуска в ValidateValue да се добави
    /// и свойството за MinV/MaxV. Иначе при нов тип ще остане текущия, на който е била направена промяна в текущия сеанс.
    /// </summary>
    public class UTextBox : UserControl, IUNormevioControl
                                   , Normevio.Permissions.IUControlPermissions
                                    , IUResetBinding
    {
        // HANDLER FIELDS
#region handlers fields
        private String CANT_PARSE_VALUE = "Стойността не може да се трансформира коректно.\r\n";
        private String OUTSIDE_VALID_RANGES = "Стойността е извън валидните граници.\r\n";
        private String STRING_VALID_RANGE = "Дължината на въведеният текст е под минималната дължина.\r\n";
#endregion

        // FIELDS
        private FieldType aType;
        private HorizontalAlignment alignment;
        private decimal? dMaxValue;
        private decimal? dMinValue;
        private short hMinLenght;
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Label l;
        public System.Windows.Forms.ErrorProvider errProvider;
        private System.Windows.Forms.TextBox tb;
		private Color backColor = Color.White;

        private bool bEnabled = true;
        private bool bVisible = true;
        private bool bShowSpaces = true;



		// CTOR
        public UTextBox()
        {
            InitializeComponent();
        }

        // METHODS
#region events

        /// <summary>
        /// Вика се при свойство "ДЕФОЛТ" - задава началните стойности за стойността показвана от контролата
        /// Ако е първоначално създаден за използване при DataBinding, тогава установява дефолтните стойности за него.
        /// А със ValueChangedEvent при евента за записване на нова стойност, проверява дали стойността е различна от записаната преди това и слага флага
        /// IsChanged за този контрол на правилната стойност.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only the first binding is tracked.
            if (this.DataBindings.Count > 0)
            {
                this.DataBind = this.DataBindings[0];
                // Null values in the source are shown as empty text, and empty text is written
                // back as empty.
                this.DataBind.NullValue = string.Empty;
                this.DataBind.DataSourceNullValue = string.Empty;

                // OnValidation ties writing to the source to the Validating event raised from
                // OnValidating.
                this.DataBind.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
                DataBind.Parse += DataBind_Parse;
                this.DataBind.Format += new ConvertEventHandler(DisplayValue);
                this.BindingObject = this.DataBind.DataSource as BindingSource;
            }
        }

        private void DataBind_Parse(object sender, ConvertEventArgs e)
        {
            // The source is flagged as changed only when the typed text differs from the last
            // accepted Text.
            if (tb.Text != this.Text)
            {
                Changeable.SetIsChanged(this.BindingObject, true);
            }
            // Numbers are shown with group separators, which parsing into the bound type does not
            // take.
            if (e.Value is string text && (aType == FieldType.Decimal || aType == FieldType.Int32 || aType == FieldType.Int16
                                           || aType == FieldType.Byte || aType == FieldType.Int64))
            {
                e.Value = text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");
            }
        }

        /// <summary>
        /// Задава цвета на тестовото поле. Ако е сетнато различно от бяло, няма да се промени цвета, ако полето е ReadOnly.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [Description("Задава цвета на тестовото поле. Ако е сетнато различно от бяло, няма да се промени цвета, ако полето е ReadOnly.")]
        public Color TbBackColor
        {
            set
            {
                this.backColor = value;
                this.tb.BackColor = this.backColor;
                SetColor();
            }
            get { return this.backColor; }
        }

        private static Color DefaultColor=Color.White;
        /// <summary>
        /// Сетва цвета на полето в зависимост от неговите качества.
        /// </summary>
        private void SetColor()
        {
            // Only the default white color is replaced: editable fields turn light yellow and
            // read-only ones stay white. Any other color set in TbBackColor is left alone.
            if (this.TbBackColor == DefaultColor)
            {
                if (!this.ReadOnly)
                {
                    this.tb.BackColor = Color.FromArgb(255, 255, 192);
                }
                else
                {
                    this.tb.BackColor = Color.White;
                }
            }
        }
        /// <summary>
        /// Определя дали текстовото поле ще е достъпно за промяна на стойността.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(true)]
        [Description("Определя дали текстовото поле ще е достъпно за промяна на стойността.")]
        public bool ReadOnly
        {
            set
            {
                this.tb.ReadOnly = value;
                SetColor();
            }
            get { return this.tb.ReadOnly; }
        }

        /// <summary>
        /// Определя дали текстовото поле ще е достъпно.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(true)]
        [Description("Определя дали текстовото поле ще е достъпно.")]
        public new bool Enabled
        {
            set
            {
                // Disabling always applies. Enabling applies only when UEnabled grants it.
                // CodeEnabled records the value requested by code either way, so
                // ResetOriginalState can restore it.
                if (!value || this.UEnabled)
                {
                    this.bEnabled = base.Enabled = this.l.Enabled = this.tb.Enabled = value;
                }
                this.CodeEnabled = value;
            }
            get { return base.Enabled; }
        }

        /// <summary>
        /// Определя дали текстовото поле ще се вижда на интерфейса.
        /// </summary>
        [Bindable(true)]
        [DefaultValue(true)]
        [Category("_Normevio")]
        [Description("Определя дали текстовото поле ще се вижда на интерфейса.")]
        public new bool Visible
        {
            set
            {
                // Visibility is not gated by UVisible here. Only CodeVisible records the request.
                this.bVisible = base.Visible = this.l.Visible = this.tb.Visible = value;
                this.CodeVisible = value;
            }
            get { return base.Visible; }
        }

        /// <summary>
        /// ДА СЕ ИЗБЯГВА ПОЛЗВАНЕТО МУ.
        /// </summary>
        [Bindable(false)]
        [Category("_Normevio")]
        [Description("ДА СЕ ИЗБЯГВА ПОЛЗВАНЕТО МУ.")]
        public TextBox uTextBox
        {
			get { return this.tb; }
            set { this.tb = value; }
        }

        /// <summary>
        /// Определя дали и как ще се покажат скролбаровете.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [Description("Определя дали и как ще се покажат скролбаровете.")]
        [DefaultValue(ScrollBars.None)]
        public ScrollBars ScrollBars
        {
            set
            {
                this.tb.ScrollBars = value;
            }
            get { return this.tb.ScrollBars; }
        }

        /// <summary>
        /// Определя дали текстовото поле ще има няколко линии текст.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [Description("Определя дали текстовото поле ще има няколко линии текст.")]
		[DefaultValue(false)]
		public bool uTB_Multiline
        {
            set
            {
                this.tb.Multiline = value;
            }
            get { return this.tb.Multiline; }
        }

        /// <summary>
        /// Определя дължината на стринга, който може да се въведе в полето.
        /// </summary>
		[Bindable(true)]
		[Category("_Normevio")]
        [Description("Определя дължината на стринга, който може да се въведе в полето.")]
        [DefaultValue(32767)]
        public int MaxLength
        {
            set
            {
                this.tb.MaxLength = value;
            }
			get { return this.tb.MaxLength; }
        }
        /// <summary>
        /// Определя минималната дължина на стринга, който може да се въведе в полето.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [Description("Определя минималната дължина на стринга, който може да се въведе в полето.")]
        [DefaultValue(0)]
        public short MinLength
        {
            set
            {
                // Negative lengths are clamped to 0.
                this.hMinLenght = (value < 0 ? ((short)0) : value); 
            }
            get { return this.hMinLenght; }
        }
        /// <summary>
        /// Определя максималната стойност, която може да се въведе в полето.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [Description("Определя максималната стойност, която може да се въведе в полето.")]
        [DefaultValue((string)null)]
        public decimal? MaxValue
        {
            set
            {
                this.dMaxValue = value;
            }
			get { return this.dMaxValue; }
		}
        /// <summary>
        /// Определя минималната стойност, която може да се въведе в полето.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [Description("Определя минималната стойност, която може да се въведе в полето.")]
        [DefaultValue((string)null)]
        public decimal? MinValue
        {
            set
            {
                this.dMinValue = value;
            }
			get { return this.dMinValue; }
		}
        /// <summary>
        /// Определя дали при подаване на NULL той да се покаже като празен стринг или като стойност по подразбилане за типа.
        /// </summary>
		[Bindable(true)]
		[Category("_Normevio")]
        [Description("Определя дали при подаване на NULL той да се покаже като празен стринг или като стойност по подразбилане за типа.")]
        [DefaultValue(false)]
        public bool ShowEmpty
        {
			get;
			set;
		}

        /// <summary>
        /// Подравняването на текста.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(HorizontalAlignment.Left)]
        [Description("")]
        public HorizontalAlignment Alignment
        {
            set
            {
                // Alignment applies only for the String type. A later uType assignment overwrites
                // TextAlign again.
                if (this.aType == FieldType.String)
                {
                    this.alignment = value;
                    switch (this.alignment)
                    {
                        case HorizontalAlignment.Left: this.tb.TextAlign = HorizontalAlignment.Left; break;
                        case HorizontalAlignment.Right: this.tb.TextAlign = HorizontalAlignment.Right; break;
                        case HorizontalAlignment.Center: this.tb.TextAlign = HorizontalAlignment.Center; break;
                    }
                }
            }
            get { return this.alignment; }
        }

        /// <summary>
        /// Задава типа на показваните данни. Определя тяхното форматиране и валидните граници на стойността.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
		[DefaultValue(FieldType.Undefined)]
		[Description("Задава типа на показваните данни. Определя тяхното форматиране и валидните граници на стойността.")]
        public FieldType uType
        {
			get { return this.aType; }
            set
            {
                // Limits are filled in only while they are null. Limits set for an earlier type
                // stay in force after uType changes, as the class summary warns, so a new type
                // added here needs its own MinV/MaxV lines.
                this.aType = value;
                switch (this.aType)
                {
                    case FieldType.Decimal: if (!this.dMaxValue.HasValue) { this.dMaxValue = decimal.MaxValue; }
						if (!this.dMinValue.HasValue) { this.dMinValue = decimal.MinValue; }
						this.tb.TextAlign = HorizontalAlignment.Right;
						break;
                    case FieldType.Int32: if (!this.dMaxValue.HasValue) { this.dMaxValue = int.MaxValue; }
						if (!this.dMinValue.HasValue) { this.dMinValue = int.MinValue; }
						this.tb.TextAlign = HorizontalAlignment.Right;
						break;
                    case FieldType.Int16: if (!this.dMaxValue.HasValue) { this.dMaxValue = Int16.MaxValue; }
						if (!this.dMinValue.HasValue) { this.dMinValue = Int16.MinValue; }
						this.tb.TextAlign = HorizontalAlignment.Right;
						break;
                    case FieldType.Int64: if (!this.dMaxValue.HasValue) { this.dMaxValue = long.MaxValue; }
						if (!this.dMinValue.HasValue) { this.dMinValue = long.MinValue; }
						this.tb.TextAlign = HorizontalAlignment.Right;
						break;
                    case FieldType.Byte: if (!this.dMaxValue.HasValue) { this.dMaxValue = byte.MaxValue; }
						if (!this.dMinValue.HasValue) { this.dMinValue = byte.MinValue; }
						this.tb.TextAlign = HorizontalAlignment.Right;
						break;
                    // Phone numbers must lie between 999999 and 999999999999999 after separators
                    // are stripped. For example, "12345" fails as out of range.
                    case FieldType.Phone: if (!this.dMaxValue.HasValue) { this.dMaxValue = 999999999999999; }
						if (!this.dMinValue.HasValue) { this.dMinValue = 999999; }
						this.tb.TextAlign = HorizontalAlignment.Left;
						uDigs = Digits.Undefined;
						// For Phone and the default branch, ShowEmpty is forced to true. That also
						// lets empty text through UndoText.
						this.ShowEmpty = true;
						break;
                    case FieldType.Date:
						this.tb.TextAlign = HorizontalAlignment.Left;
						break;
					default:
						this.tb.TextAlign = HorizontalAlignment.Left;
						this.uDigs = Digits.Undefined;
						this.ShowEmpty = true;
						break;
                }
            }
        }

        /// <summary>
        /// Определя колко знака след десетичната запетая ще се показват. Извършва се закръгляване.
        /// </summary>
        [Bindable(true)]
		[DefaultValue(Digits.D0)]
		[Category("_Normevio")]
		[Description("Определя колко знака след десетичната запетая ще се показват. Извършва се закръгляване.")]
        public Digits uDigs { get; set; }

        /// <summary>
        /// Определя текста, който ще се покаже в полето. ТОВА ТВОЙСТВО СЕ ПОЛЗВА ЗА DataBinding.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
		[Description("Определя текста, който ще се покаже в полето. ТОВА ТВОЙСТВО СЕ ПОЛЗВА ЗА DataBinding.")]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Assigning the same string again does nothing, so tb is not overwritten.
                if (base.Text != value)
                {
					// With a binding, the Format event has already formatted the value, so it is
					// stored as is. Without one it is formatted here.
					if (this.DataBind != null)
					{
						this.tb.Text = base.Text = value;
					}
					else
					{
						ConvertEventArgs evt = new ConvertEventArgs(value, null);
					
						FormatValue(evt);
						this.tb.Text = base.Text = ((evt.Value == null) ? string.Empty : evt.Value.ToString());
					}
                }
            }
        }

        /// <summary>
        /// Определя BorderStyle на текстовото поле.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(BorderStyle.Fixed3D)]
        [Description("Определя BorderStyle на текстовото поле.")]
        public BorderStyle BorderStyle
        {
            set
            {
                this.tb.BorderStyle = value;
            }
            get { return this.tb.BorderStyle; }
        }

        public void SelectAll()
        {
            this.tb.SelectAll();
        }



        private void DisplayValue(object sender, ConvertEventArgs cevent)
		{
			// Only conversions to string are formatted. Other target types pass through untouched.
			if (cevent.DesiredType != typeof(string)) { return; }
			this.FormatValue(cevent);
		}

        /// <summary>
        /// Определя дали целите числа ще се показват с разделител за хилядите.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(true)]
        [Description("Определя дали целите числа ще се показват с разделител за хилядите.")]
        public bool ShowSpaces
        {
            set
            {
                this.bShowSpaces = value;
            }
            get { return this.bShowSpaces; }
        }


        private void FormatValue(ConvertEventArgs c)
        {
			// With ShowEmpty true, a null or empty value is passed through unchanged. Otherwise
			// null becomes an empty string.
			if (!this.ShowEmpty || (c.Value != null && c.Value.ToString().Length > 0))
			{
				if (c.Value != null)
				{
                    this.uTextWoFormat = c.Value.ToString();
					switch (aType)
					{
						case FieldType.Undefined:
						case FieldType.String:
						case FieldType.Phone:
						case FieldType.eMail:
							break;
						case FieldType.Decimal:
							decimal d;
							// A decimal that fails to parse is shown as 0 in the "N" format, not
							// as the typed text.
							if (c.Value != null) {decimal.TryParse(c.Value.ToString(), out d); }
							else { d = 0; }
							c.Value = d.ToString("N" + (byte)this.uDigs);
							break;
						case FieldType.Int32:
						case FieldType.Int16:
						case FieldType.Byte:
						case FieldType.Int64:
							long z;
							if (c.Value != null)
							{
								long.TryParse(c.Value.ToString(), NumberStyles.Number, 
											  CultureInfo.CurrentCulture, 
											  out z);
							}
							else { z = 0; }
							// With ShowSpaces false, c.Value keeps the original object, and the
							// parsed long is not used.
							if (this.ShowSpaces) { c.Value = z.ToString("N" + (byte)this.uDigs); }
							break;
						case FieldType.Date:
							// With uDigs Undefined the date keeps its default ToString form.
							// Otherwise it uses the long date pattern "D" of the current culture.
							if (this.uDigs == Digits.Undefined) { c.Value = c.Value.ToString(); }
							else
							{
								DateTime dt;
								if (DateTime.TryParse(c.Value.ToString(), out dt))
								{
									c.Value = dt.ToString("D");
								}
								else
								{
									c.Value = c.Value.ToString();
								}
							}
							break;
					}
				}
				else { c.Value = string.Empty; }
			}
        }

        /// <summary>
        /// Проверява дали текстовото поле е празно. Ако е - NULL е валидна стойност; Ако не e - извършва и се проверява.
        /// Дали текущата стойност е сменена с тази на последния запис в дадена променлива.
        /// </summary>
        /// <param name="e"></param>
        private void ValidateValue(CancelEventArgsNormevio e)
        {
            // uTextWoFormat keeps the raw typed text even when validation fails.
            uTextWoFormat = this.tb.Text;
            switch (this.aType)
            {
                //ОСНОВНИТЕ ТИПОВЕ
                case FieldType.Decimal:
                    if (decimal.TryParse(this.tb.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal d))
                    {
                        // The value is rounded to uDigs places before the range check. A value
                        // just above MaxValue can therefore pass if rounding brings it down to the
                        // limit.
                        d = Math.Round(d, (byte)this.uDigs);
                        if (SetTextWithValue(d, e))
                        {
                            e.Value = d;
                        }
                        else
                        {
                            UndoText(e, OUTSIDE_VALID_RANGES);
                        }
                    }
					else
					{
						// Empty text in an unbound field is accepted silently and leaves the event
						// args unset. When bound, empty text counts as a parse error.
						if (this.tb.Text.Length > 0 || this.DataBind != null)
						{
							UndoText(e, CANT_PARSE_VALUE);
						}
					}
					break;
				case FieldType.Byte:
                    if (byte.TryParse(this.tb.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out byte b))
                    {
						if (SetTextWithValue(b, e))
						{
							e.Value = b;
						}
						else
						{
							UndoText(e, OUTSIDE_VALID_RANGES);
						}
					}
					else
					{
						if (this.tb.Text.Length > 0 || this.DataBind != null)
						{
							UndoText(e, CANT_PARSE_VALUE);
						}
					}
					break;
                case FieldType.Int16:
                    if (short.TryParse(this.tb.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out short i))
                    {
						if (SetTextWithValue(i, e))
						{
							e.Value = i;
						}
						else
						{
							UndoText(e, OUTSIDE_VALID_RANGES);
						}
					}
					else
					{
						if (this.tb.Text.Length > 0 || this.DataBind != null)
						{
							UndoText(e, CANT_PARSE_VALUE);
						}
					}
					break;
                case FieldType.Int32:
                    if (int.TryParse(this.tb.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out int j))
                    {
						if (SetTextWithValue(j, e))
						{
							e.Value = j;
						}
						else
						{
							UndoText(e, OUTSIDE_VALID_RANGES);
						}
					}
					else
					{
						if (this.tb.Text.Length > 0 || this.DataBind != null)
						{
							UndoText(e, CANT_PARSE_VALUE);
						}
					}
					break;
                case FieldType.Int64:
                    if (long.TryParse(this.tb.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out long k))
                    {
						if (SetTextWithValue(k, e))
						{
							e.Value = k;
						}
						else
						{
							UndoText(e, OUTSIDE_VALID_RANGES);
						}
					}
					else
					{
						if (this.tb.Text.Length > 0 || this.DataBind != null)
						{
							UndoText(e, CANT_PARSE_VALUE);
						}
					}
					break;
                case FieldType.Date:
                    DateTime date;
                    if (DateTime.TryParse(this.tb.Text, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out date))
                    {
                        e.OriginalValue = this.tb.Text;
						e.FormatedValue = (this.uDigs == Digits.Undefined) ? date.ToString() : date.ToString("D");
						e.Value = date;
                    }
					else
					{
						if (this.tb.Text.Length > 0 || this.DataBind != null)
						{
							UndoText(e, CANT_PARSE_VALUE);
						}
					}
					break;
				case FieldType.Phone:
					// Only dashes and spaces are removed before parsing as long. "088-123 4567"
					// becomes 881234567, so a leading zero is not kept in e.Value.
					string phoneText = this.tb.Text.Replace("-", "").Replace(" ","").Trim();

					if (long.TryParse(phoneText, NumberStyles.Number, CultureInfo.CurrentCulture, out long i64))
					{
						if (SetTextWithValue(i64, e))
						{
							e.Value = i64;
						}
						else
						{
							UndoText(e, OUTSIDE_VALID_RANGES);
						}
					}
					else
					{
						if (this.tb.Text.Length > 0 || this.DataBind != null)
						{
							UndoText(e, CANT_PARSE_VALUE);
						}
					}
					break;
				case FieldType.eMail:
                    // The pattern has no IgnoreCase option, so upper-case letters make an address
                    // fail. \A and \Z anchor the whole text, and empty text never matches.
                    var eMailValidationPattern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";

                    bool eMailIsValid = Regex.IsMatch(tb.Text, eMailValidationPattern);
                    if(eMailIsValid)
                    {
                        e.Value = e.FormatedValue = tb.Text;
                        e.OriginalValue = e.FormatedValue;
                    }
					else
					{
						UndoText(e, STRING_VALID_RANGE);
					}
					break;
                case FieldType.String:
                    // MinLength defaults to 0, so empty text is accepted unless a minimum is set.
                    if (this.tb.Text.Length >= this.hMinLenght)
                    {
                        e.Value = e.FormatedValue = tb.Text;
                        e.OriginalValue = e.FormatedValue;
                    }
					else
					{
						UndoText(e, STRING_VALID_RANGE);
					}
					break;
				case FieldType.Undefined:
				default: e.Value = e.OriginalValue = e.FormatedValue = this.tb.Text;
					break;
            }
        }


		private bool SetTextWithValue(decimal d, CancelEventArgsNormevio e)
		{
			// Both limits are inclusive. A value equal to MinValue or MaxValue is accepted.
			if (this.dMaxValue.HasValue && this.dMaxValue.Value < d) { return false; }
			if (this.dMinValue.HasValue && this.dMinValue.Value > d) { return false; }
			e.OriginalValue = this.tb.Text;
			// If (byte)uDigs is 2, 1234.5 is shown as "1,234.50" under an en-US culture. The
			// separators come from the current culture.
			e.FormatedValue = ((this.uDigs != Digits.Undefined) ? d.ToString("N" + (byte)this.uDigs) : d.ToString());
			return true;
		}

		private void UndoText(CancelEventArgsNormevio e, string sErr)
		{
			// Bad input is cancelled and reported. With ShowEmpty true (String, Phone, eMail and
			// Undefined set it in uType) only empty text goes through, as an empty value.
			if (!this.ShowEmpty || this.tb.Text.Length > 0)
			{
				e.Cancel = true;
				e.ErrMessage = sErr
							 + this.tb.Text;
			}
		}

        /// <summary>
        /// Проверява дали текстовото поле е празно. Ако е - NULL е валидна стойност. Ако не e - извършва и се проверява
        /// Дали текущата стойност е сменена с тази на последния запис в дадена променлива.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
			CancelEventArgsNormevio evArgs = new CancelEventArgsNormevio();
			ValidateValue(evArgs);
            // Text holds the last accepted, formatted value, and tb holds what the user typed. If
            // validation produces the same formatted string, nothing is written or bound, and only
            // the box is brought back in line with Text.
            bool valChanged = evArgs.FormatedValue != this.Text;
            if (valChanged)
			{
				if (!evArgs.Cancel)
				{
                    if (this.BindingObject != null)
                    {
                        // The changed flag is read before base.OnValidating because raising
                        // Validating lets the binding parse, and DataBind_Parse may set the flag.
                        // If a handler then cancels, the flag is put back to false, but only when
                        // it was false before this call.
                        bool IsChanged = Changeable.GetIsChanged(this.BindingObject);
                        base.OnValidating(evArgs);
                        if (evArgs.Cancel && IsChanged == false && Changeable.GetIsChanged(this.BindingObject))
                        {
                            Changeable.SetIsChanged(this.BindingObject, false);
                        }
                    }
                    else
                    {
                        base.OnValidating(evArgs);
                    }
                }
				if (!evArgs.Cancel)
				{
                    this.Text = evArgs.FormatedValue;

					// WriteValue pushes the new value to the source explicitly after Text has been
					// updated to the formatted string.
					if (this.DataBind != null) { this.DataBind.WriteValue(); }
					errProvider.SetError(this, string.Empty);
				}
				else
				{
					errProvider.SetError(this, evArgs.ErrMessage);
					// Leaving the field is blocked only when an earlier accepted value exists. A
					// field whose accepted Text is empty lets focus go on with the error icon
					// still shown.
					if (!string.IsNullOrEmpty(this.Text)) 
					{
						e.Cancel = true; 
					}
					// On a rejected value the box goes back to the last accepted Text and is
					// selected, so the user can type over it at once.
					this.tb.Text = this.Text;
					this.tb.SelectAll();
				}
            }
			else if(Text != this.tb.Text)
			{
				this.tb.Text = this.Text;
			}
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
            // A value rejected while the accepted Text is empty keeps its error icon.
            if (!string.IsNullOrEmpty(this.Text)) { errProvider.SetError(this, string.Empty); }
        }
        #endregion

        /// <summary>
        /// Задава текста в текстовото поле.
        /// </summary>
		[Bindable(true)]
		[DefaultValue("")]
        [Category("_Normevio")]
		[Description("Задава текста в текстовото поле.")]
        public string uText
		{
			get { return this.tb.Text; }
			set { this.tb.Text = value; }
        }

        /// <summary>
        /// Задава текста на етикета.
        /// </summary>
		[Bindable(true)]
		[DefaultValue("")]
        [Category("_Normevio")]
		[Description("Задава текста на етикета.")]
        public string uLText
		{
			get { return l.Text; }
			set { l.Text = value; }
        }

        /// <summary>
        /// ДА СЕ ИЗБЯГВА ПОЛЗВАНЕТО МУ.
        /// </summary>
		[Bindable(true)]
        [Category("_Normevio")]
		[Description("ДА СЕ ИЗБЯГВА ПОЛЗВАНЕТО МУ.")]
        public Label uLabel
		{
			get { return this.l; }
			set { this.l = value; }
        }

		/// <summary>
		/// Клиърва текста и стойността.
		/// </summary>
		public void Clear()
        {
            this.tb.Clear();
            // tb is cleared first, because the Text setter skips the write when Text is already
            // empty.
            this.Text = string.Empty;
        }

        /// <summary>
        /// Връща TRUE, когато е имало грешка
        /// </summary>
        public bool HasError
        {
            // GetError returns an empty string when no error is set.
            get { return errProvider.GetError(this) != string.Empty; }
        }



        /// <summary>
        /// Да се ползва при цели числа, за да върне числа по-големи от 999 без интервалите.
        /// </summary>
        [Bindable(false)]
        [Category("_Normevio")]
		[Description("Да се ползва при цели числа, за да върне числа по-големи от 999 без интервалите.")]
        public string uTextWoSpaces
        {
			// Character 160 is the non-breaking space that some cultures use as the thousands
			// separator in "N" formatting.
			get { return this.tb.Text.Replace(((char)160).ToString(), "");/*Нбсп*/ }
        }

        /// <summary>
        /// Връща неформатираният текст, така както е бил въведен.
        /// </summary>
        [Bindable(false)]
        [Category("_Normevio")]
        [DefaultValue("")]
        [Description("Връща неформатираният текст, така както е бил въведен.")]
        public string uTextWoFormat
        {
            get;
            private set;
        }

        #region Изкарване на евенти от полето: tb
        /// <summary>
        /// Евент, който се изкарва при натискане на бутон от клавиатурата.
        /// </summary>
        public event KeyPressEventHandler KeyPress
        {
            add { this.tb.KeyPress += value; }
            remove { this.tb.KeyPress -= value; }
        }
        /// <summary>
        /// Евент, който се изкарва при натискане на бутон от клавиатурата.
        /// </summary>
        public event KeyEventHandler KeyDown
        {
            add { this.tb.KeyDown += value; }
            remove { this.tb.KeyDown -= value; }
        }
        /// <summary>
        /// Евент, който се изкарва при натискане на бутон от клавиатурата.
        /// </summary>
        public event KeyEventHandler KeyUp
        {
            add { this.tb.KeyUp += value; }
            remove { this.tb.KeyUp -= value; }
        }
        /// <summary>
        /// Евент, който се изкарва при напускане на контрола.
        /// </summary>
        public event EventHandler Leave
        {
            add { this.tb.Leave += value; }
            remove { this.tb.Leave -= value; }
        }
        /// <summary>
        /// Евент, който се изкарва при двойно натискане на контрола.
        /// </summary>
        public event MouseEventHandler MouseDoubleClick
		{
			add
			{ 
				this.tb.MouseDoubleClick += value;
				// A flat border marks a field that reacts to double-click. Removing any handler
				// sets Fixed3D again, even if other handlers remain.
				this.tb.BorderStyle = BorderStyle.FixedSingle;
			}
			remove
			{ 
				this.tb.MouseDoubleClick -= value;
				this.tb.BorderStyle = BorderStyle.Fixed3D;
			}
		}
		/// <summary>
		/// Евент, който се изкарва при двойно натискане на контрола.
		/// </summary>
		public event EventHandler DoubleClick
		{
			add
			{ 
				this.tb.DoubleClick += value;
				this.tb.BorderStyle = BorderStyle.FixedSingle;
			}
			remove
			{ 
				this.tb.DoubleClick -= value;
				this.tb.BorderStyle = BorderStyle.Fixed3D;
			}
		}
        #endregion

        #region Свойства за Permissions

		public bool ResetStateEvenIfNoPermsSet { get; set; }

        /// <summary>
        /// Идва от правата на потребителя.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(false)]
        [Description("Идва от правата на потребителя.")]
        public bool UEnabled { get; set; }
        /// <summary>
        /// Идва от правата на потребителя.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(false)]
        [Description("Идва от правата на потребителя.")]
        public bool UVisible { get; set; }

        /// <summary>
        /// Дали са забранени от кода.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(false)]
        [Description("Дали са забранени от кода.")]
        public bool? CodeEnabled { get; set; }
        /// <summary>
        /// Дали са забранени от кода.
        /// </summary>
        [Bindable(true)]
        [Category("_Normevio")]
        [DefaultValue(false)]
        [Description("Дали са забранени от кода.")]
        public bool? CodeVisible { get; set; }
        #endregion

        #region Методи за Permissions
        public void SetPermEnabled(bool enabled)
        {
			this.bEnabled = base.Enabled = this.l.Enabled = this.tb.Enabled = enabled;
        }
        public void SetPermVisible(bool visible)
        {
			this.bVisible = base.Visible = this.l.Visible = this.tb.Visible = visible;
        }
        public void ResetOriginalState()
        {
            // CodeEnabled and CodeVisible must both be set before this call. .Value on a null
            // bool? throws InvalidOperationException.
            this.bEnabled = base.Enabled = l.Enabled = tb.Enabled = this.CodeEnabled.Value;
            this.bVisible = base.Visible = l.Visible = tb.Visible = this.CodeVisible.Value;
        }
        #endregion

        /// <summary>
        /// Евент TextChanged на нивото на контролата.
        /// </summary>
        [Category("_Normevio")]
        [Description("Изкарва събитието TextChanged на нивото на контролата.")]
        [Browsable(true)]
        public event EventHandler TextChanged
		{
			add
			{
				this.tb.TextChanged += value;
			}
			remove
			{
				this.tb.TextChanged -= value;
			}
		}
		//============================================================
		public System.Windows.Forms.Binding DataBind { get; set; }
		public BindingSource BindingObject { get; set; }

        public void ResetBindingValue()
        {
            UResetBinding.ResetBindingValue(this.BindingObject);
        }
        //============================================================
        private void UTextBox_Layout(object sender, LayoutEventArgs e)
        {
            // Permissions are applied again on every layout pass of the control.
            this.SetDefaultCodeProperties(this);
            this.SetTPermissions(this);
        }

        private void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in a single-line box runs validation without leaving the field. The cancel
            // result is discarded, since focus does not move anyway.
            if (e.KeyChar == '\r' && !uTB_Multiline)
            {
                CancelEventArgs evArgs = new CancelEventArgs();
                this.OnValidating(evArgs);
                this.tb.SelectAll();
            }
            else if (e.KeyChar == (char)Keys.Escape)
            {
                this.tb.Text = this.Text;
                this.tb.SelectAll();
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // SelectAll is queued with BeginInvoke so it runs after the pending focus and click
            // messages. Otherwise the mouse click would reset the selection.
            this.tb.BeginInvoke(new MethodInvoker(this.tb.SelectAll));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.l = new System.Windows.Forms.Label();
            this.tb = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            // 
            // l
            // 
            this.l.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.l.AutoSize = true;
            this.l.Location = new System.Drawing.Point(0, 0);
            this.l.Name = "l";
            this.l.Size = new System.Drawing.Size(41, 13);
            this.l.TabIndex = 0;
            this.l.Text = "ULabel";
            // 
            // tb
            // 
            this.tb.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tb.Location = new System.Drawing.Point(0, 13);
            this.tb.Name = "tb";
            this.tb.Size = new System.Drawing.Size(120, 20);
            this.tb.TabIndex = 1;
            this.tb.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
            // 
            // UTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tb);
            this.Controls.Add(this.l);
            this.Name = "UTextBox";
            this.Size = new System.Drawing.Size(120, 33);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.UTextBox_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
