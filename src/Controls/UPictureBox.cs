/*
 * Shows a picture loaded from the address typed into the single-line text box, colours that box by
 * the outcome, and lets a host form react to save and delete requests. Each text change runs
 * ShowPictureFromURL, which checks the address and starts an asynchronous load. pb_LoadCompleted
 * later sets Error, UrlStatus and the box colour from the result. UrlStatus is the state shared
 * with OnSavePicture, which asks for confirmation before raising SavePicture unless the status is
 * Correct.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace Normevio.Controls
{
    /// <summary>
    /// UPictureBox
    /// </summary>
    public partial class UPictureBox : UserControl
    {
        #region Constructor
        /// <summary>
        /// Конструктор.
        /// </summary>
        public UPictureBox()
        {
            InitializeComponent();
            // pb is created inside InitializeComponent, so this subscription must come after that
            // call.
            pb.LoadCompleted += new AsyncCompletedEventHandler(pb_LoadCompleted);
        }

        void pb_LoadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Error = "Проблем при зареждане на картинката: " + e.Error.Message;
                rtb.BackColor = Color.LightPink;
                UrlStatus = URLStatus.Uncorrect;
                // If the text has been emptied by the time a failed load reports, the control is
                // reset to the empty state rather than showing an error for an address that is
                // gone.
                if (Url.Length == 0)
                {
                    pb.Image = null;
                    Error = String.Empty;
                    UrlStatus = URLStatus.Empty;
                    rtb.BackColor = Color.White;
                    return;
                }

            }
            // A cancelled load was for earlier text; the status already shows the current one.
            else if (!e.Cancelled)
            {
                // A finished, uncancelled load means the picture is shown, so the box turns green
                // and saving needs no confirmation.
                Error = String.Empty;
                rtb.BackColor = Color.LightGreen;
                UrlStatus = URLStatus.Correct;
            }
        }
        #endregion                     

        #region Fields & Properties

        /// <summary>
        /// Error
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// Status
        /// </summary>
        public URLStatus UrlStatus { get; set; }

        /// <summary>
        /// Url
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Description("URL към картинката.")]
        [System.ComponentModel.Category("_Normevio")]
        public string Url
        {
            // Url reads and writes the text box directly, so assigning a different value raises
            // TextChanged and starts a new load.
            get { return rtb.Text; }
            set { rtb.Text = value; }
        }
        #endregion

        #region Events

        private void rtb_TextChanged(object sender, EventArgs e)
        {
            ShowPictureFromURL();
        }
     

        private void ShowPictureFromURL()
        {
            // Colour and image are reset before every attempt, so the previous picture is not left
            // on screen while the new address loads.
            rtb.BackColor = Color.White;
            pb.Image = null;
            if (rtb.Text.Length > 0)
            {
                try
                {
                    // The Uri constructor serves only as a check. A string such as "abc" throws,
                    // so no load starts and the catch marks the address Uncorrect.
                    new Uri(rtb.Text); 
                    // With WaitOnLoad false, LoadAsync returns at once and the outcome arrives
                    // later through pb_LoadCompleted.
                    pb.WaitOnLoad = false;
                    pb.LoadAsync(rtb.Text);
                }
                catch (Exception ex)
                {
                    // Cancelling a load still running for earlier text keeps its completion from
                    // overwriting this error.
                    pb.CancelAsync();
                    Error = "Проблем при зареждане на картинката: " + ex.Message;
                    rtb.BackColor = Color.LightPink;
                    UrlStatus = URLStatus.Uncorrect;
                }
            }
            else
            {
                // A load started for earlier text must not bring its picture back.
                pb.CancelAsync();
                Error = String.Empty;
                UrlStatus = URLStatus.Empty;
            }
        }

        private void rtb_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                if (e.LinkText.Length > 0)
                {
                    // Process.Start opens the clicked link with the system's default handler, and
                    // any failure is swallowed.
                    Process.Start(e.LinkText);
                }
            }
            catch { }
        }

        private void pb_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (rtb.Text.Length > 0)
                {
                    Process.Start(rtb.Text);
                }
            }
            catch { }
        }

        void rtb_MouseClick(object sender, MouseEventArgs e)
        {
            // A right click clears the text, and the resulting TextChanged puts the control into
            // the Empty state.
            if (e.Button == MouseButtons.Right) { rtb.Clear(); }
        }
     
        #endregion

        #region GroupBoxText
       
        /// <summary>
        /// GroupBoxText
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("_Normevio")]
        [System.ComponentModel.Description("Описание на групбокса на контрола.")]
        [System.ComponentModel.DefaultValue("Снимка")]
        public string GroupBoxText
        {
            get { return gbMain.Text; }
            set { gbMain.Text = value; }
        }
        #endregion

        #region SavePicture
        public event EventHandler SavePicture;
        protected virtual void OnSavePicture(EventArgs e)
        {
            DialogResult dRes = DialogResult.Yes;
            // Every status other than Correct prompts first, with No as the default button.
            if (UrlStatus != URLStatus.Correct)
            { dRes = MessageBox.Show("Линка с изображението не е коректен. Искате ли да продължите записа?", "Потвърждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2); }
            if (dRes == DialogResult.Yes)
            {
                // Copying the delegate to a local means a handler removed between the null check
                // and the call cannot cause a null reference.
                EventHandler handler = SavePicture;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }






        #endregion

        #region DelPicture
        public event EventHandler DelPicture;
        protected virtual void OnDelPicture(EventArgs e)
        {
            EventHandler handler = DelPicture;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        private void btnDelPic_Click(object sender, EventArgs e)
        {
            DialogResult dRes = MessageBox.Show("Наистина ли искате ли да изтриете адреса на изображението?", "Потвърждение", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            if (dRes == DialogResult.Yes)
            {
                // Clearing first raises TextChanged, so UrlStatus is already Empty when DelPicture
                // handlers run.
                rtb.Clear();
                OnDelPicture(new EventArgs());                
            }
        }


        #endregion

        private void btnSavePic_Click(object sender, EventArgs e)
        {
            // The click goes through OnSavePicture so that the status check and confirmation
            // apply.
            OnSavePicture(new EventArgs());
        }

       
    }
}
