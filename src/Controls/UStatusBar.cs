/*
 * A status strip shows the outcome of the last operation as a colored bar with a caption label, a
 * one-line message and a hidden progress bar. Each constructed instance becomes the static
 * Current, and the static Set methods act on it by setting Status first and Text second. Status
 * picks the background color, the caption and the icon for the details box. Text then decides from
 * the message whether the line is a clickable link, and clicking a link opens a message box with
 * the full text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Normevio.Instruments;

namespace Normevio.Controls
{
    /// <summary>
    /// <see cref="StatusStrip"/>, used to show the result of the last operation.
    /// </summary>
    public class UStatusBar : StatusStrip
    {
        #region Colors
        /// <summary>
        /// Color if there is no message. Sets everytime when <see cref="Normevio.Controls.UStatusBar.SetClear()"/> function is called.
        /// </summary>
        private readonly Color CLEAR_COLOR = Color.Transparent;
        /// <summary>
        /// Color if there is success message. Sets everytime when <see cref="Normevio.Controls.UStatusBar.SetSuccess(string)"/> or <see cref="Normevio.Controls.UStatusBar.SetSuccess()"/> function is called.
        /// </summary>
        private readonly Color SUCCESS_COLOR = Color.Lime;
        /// <summary>
        /// Color if there is error message. Sets everytime when <see cref="Normevio.Controls.UStatusBar.SetError(string)"/> function is called.
        /// </summary>
        private readonly Color ERROR_COLOR = Color.Pink;
        /// <summary>
        /// Color if there is success with errors message. Sets everytime when <see cref="Normevio.Controls.UStatusBar.SetSuccessWErrors(string)"/> function is called.
        /// </summary>
        private readonly Color SUCCESS_WITH_ERRORS_COLOR = Color.Yellow;
        /// <summary>
        /// Color if there is info message. Sets everytime when <see cref="Normevio.Controls.UStatusBar.SetInfo(string)"/> function is called.
        /// </summary>
        private readonly Color INFO_COLOR = Color.LightGreen;
        #endregion
        /// <summary>
        /// The current <see cref="Normevio.Controls.UStatusBar"/>.
        /// </summary>
        public static UStatusBar Current { get; set; }

        private System.ComponentModel.IContainer components;
        private ToolStripStatusLabel tssLabel;
        private ToolStripStatusLabel tssText;
        private ToolStripProgressBar tspBar;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.tssLabel = new ToolStripStatusLabel();
            this.tssText = new ToolStripStatusLabel();
            this.tspBar = new ToolStripProgressBar();
            this.SuspendLayout();
            //
            // tssLabel
            //
            tssLabel.BorderStyle = Border3DStyle.Sunken; 
            tssLabel.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Top | ToolStripStatusLabelBorderSides.Bottom; 
            tssLabel.DisplayStyle = ToolStripItemDisplayStyle.Text; 
            tssLabel.Name = "tssLabel";
            tssLabel.Size = new Size(61, 17);
            tssLabel.Text = "Резултат:"; 
            tssLabel.TextAlign = ContentAlignment.MiddleLeft; 
            tssLabel.ImageScaling = ToolStripItemImageScaling.None; 
            tssLabel.ToolTipText = "Резултат от последната операция. Ако е изобразена като линк, може да се отвори пълно описание на съобщението."; 
            //
            // tssText
            //
            tssText.Text = ""; 
            tssText.IsLink = true; 
            tssText.Name = "tssText";
            tssText.Size = new Size(124, 17);
            tssText.BorderStyle = Border3DStyle.Sunken;
            tssText.BorderSides = ToolStripStatusLabelBorderSides.Right | ToolStripStatusLabelBorderSides.Top | ToolStripStatusLabelBorderSides.Bottom;
            tssText.TextAlign = ContentAlignment.MiddleLeft; 
            tssText.DisplayStyle = ToolStripItemDisplayStyle.Text; 
            tssText.ImageAlign = ContentAlignment.MiddleLeft; 
            tssText.Spring = true;
            tssText.Click += new EventHandler(tssText_Click);
            //
            // tspBar
            //
            tspBar.Name = "tspBar";
            tspBar.Visible = false; 
            tspBar.Size = new Size(200, 15);
            //
            //
            this.Items.AddRange(new ToolStripItem[] {             
                tssLabel,
                tssText,
                tspBar
            });
            this.ShowItemToolTips = true;
            this.ResumeLayout(false);
        }
        
        public UStatusBar()
        {
            InitializeComponent ();
            // The newest instance replaces any earlier one, so the static setters write to the
            // most recently created bar; calling them before any bar exists throws on a null
            // Current.
            Current = this;
        }

        /// <summary>
        /// Icon for the message box opened from the message link; kept in step with Status.
        /// </summary>
        private MessageBoxIcon icon = MessageBoxIcon.None;

        private StatusBarStatus status;

        public StatusBarStatus Status
        {
            get => status;
            set
            {
                status = value;
                // Each case sets IsLink, but the Text setter overwrites IsLink based on the
                // message, and SetStatus assigns Text after Status, so the link state chosen here
                // lasts only until then.
                switch (status)
                {
                    case StatusBarStatus.Error:
                        icon = MessageBoxIcon.Error;
                        BackColor = ERROR_COLOR;
                        tssText.IsLink = true;
                        tssLabel.Text = "Грешка:";
                        break;
                    case StatusBarStatus.Info:
                        icon = MessageBoxIcon.Information;
                        BackColor = INFO_COLOR;
                        tssText.IsLink = true;
                        tssLabel.Text = "Информация:";
                        break;
                    case StatusBarStatus.Success:
                        icon = MessageBoxIcon.None;
                        BackColor = SUCCESS_COLOR;
                        tssText.IsLink = false;
                        tssLabel.Text = "Успех:";
                        break;
                    case StatusBarStatus.SuccessWithErrors:
                        icon = MessageBoxIcon.Warning;
                        BackColor = SUCCESS_WITH_ERRORS_COLOR;
                        tssText.IsLink = true;
                        tssLabel.Text = "Успех с проблеми:";
                        break;
                    case StatusBarStatus.Clear:
                    default:
                        icon = MessageBoxIcon.None;
                        BackColor = CLEAR_COLOR;
                        tssText.IsLink = false;
                        tssLabel.Text = "Резултат:";
                        break;
                }
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Null is stored as an empty string, so the Contains call below always has a value
                // to search.
                base.Text = value ?? string.Empty;
                // ReSharper disable once PossibleNullReferenceException
                if (base.Text.Contains(Environment.NewLine))
                {
                    // Only the first line is shown: for "Saved", a newline, then "3 rows skipped",
                    // the strip shows "Saved" and becomes a link, while the whole text stays in
                    // base.Text for the click handler.
                    string[] tsDescrArr = base.Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    tssText.Text = tsDescrArr[0];
                    tssText.IsLink = true;
                }
                else
                {
                    // A single-line message is shown whole and is not a link, so clicking it opens
                    // nothing, even under an error status.
                    tssText.Text = base.Text;
                    tssText.IsLink = false;
                }
            }
        }

        private void tssText_Click(object sender, EventArgs e)
        {
            if (tssText.IsLink)
            {
                // The box shows base.Text passed through Cut, is titled with the current caption,
                // and uses the icon chosen by Status.
                MessageBox.Show(base.Text.Cut(), "Описание на статуса на операцията: " + tssLabel.Text, MessageBoxButtons.OK, icon);
            }
        }
        /* Static control functions ------------------------ */
        public static void SetStatus(StatusBarStatus status, string msg)
        {
            Current.Status = status;
            // Clear always empties the text, whatever msg holds; any other status shows msg, and a
            // multi-line msg turns the line into a link.
            Current.Text = Equals(status, StatusBarStatus.Clear) ? string.Empty : msg;
        }

        public static void SetClear()
        {
            SetStatus(StatusBarStatus.Clear, string.Empty);
        }

        public static void SetError(string msg)
        {
            SetStatus(StatusBarStatus.Error, msg);
        }

        public static void SetSuccess(string msg)
        {
            SetStatus(StatusBarStatus.Success, msg);
        }

        public static void SetSuccess()
        {
            // Default message used when a success is reported without text.
            SetSuccess("Операцията приключи успешно.");
        }

        public static void SetInfo(string msg)
        {
            SetStatus(StatusBarStatus.Info, msg);
        }

        public static void SetSuccessWErrors(string msg)
        {
            SetStatus(StatusBarStatus.SuccessWithErrors, msg);
        }
    }
}
