using System.ComponentModel;
using System.Windows.Forms;

namespace Normevio.Controls
{
    /// <summary>
    /// Opens a modal loading form while the work runs and closes it when the work completes.
    /// </summary>
    public class TBGWorker : BackgroundWorker
    {
        /// <summary>
        /// Форма, която се появява при работа в thread.
        /// </summary>
        private ULoadingForm loadingForm;
        private Form mainForm;
        private string sMessage;

        private TBGWorker()
        {
        }

        public TBGWorker(Form mForm, string sMessage) : this()
        {
            this.mainForm = mForm;
            this.sMessage = sMessage;
        }

        /// <summary>
        /// Функция, която извиква RunWorkerAsync, но освен всичко друго и показва ULoadingForm.
        /// </summary>
        public void RunWorkerAsync()
        {
            // The work starts first, because ShowDialog blocks the caller until the form is
            // closed.
            base.RunWorkerAsync();
            ShowInfoForm();
        }

        /// <summary>
        /// Функция, която извиква RunWorkerAsync(object), но освен всичко друго и показва ULoadingForm.
        /// </summary>
        /// <param name="obj">
        /// Аргумент за фоновата операция.
        /// </param>
        public void RunWorkerAsync(object obj)
        {
            base.RunWorkerAsync(obj);
            ShowInfoForm();
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted runs on the UI thread, and it is the only place the dialog
            // started by RunWorkerAsync is closed.
            loadingForm.CloseForm();
            loadingForm.Dispose();

            base.OnRunWorkerCompleted(e);
            // Focus goes back to the owner form after the completion handlers have run.
            mainForm.Activate();
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // An IBGDoWorking argument does its own work. The argument then comes back as the
            // Result, before any DoWork handlers run.
            if (e.Argument is IBGDoWorking)
            {
                ((IBGDoWorking)e.Argument).DoWork();
            }

            e.Result = e.Argument;

            base.OnDoWork(e);
        }

        private void ShowInfoForm()
        {
            loadingForm = new ULoadingForm(sMessage);
            loadingForm.StartPosition = FormStartPosition.CenterParent;
            // This blocks until OnRunWorkerCompleted closes the form. If the work finishes before
            // this point, loadingForm may still be null or already gone.
            loadingForm.ShowDialog(mainForm);
        }
    }
}
