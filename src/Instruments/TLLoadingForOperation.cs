using System;
using System.Threading;
using Normevio.Controls;
using System.Windows.Forms;
using System.ComponentModel;

namespace Normevio.Instruments
{
    /// <summary>
    /// This class is used to start a specific method in background from the main thread, when this method has no progress report.
    /// </summary>
    public class TLLoadingForOperation
    {
        const string DEFAULT_LOADING_MESSAGE = "Зареждане...";

        private Action operation;
        private Action onOperationComplete;
        static bool InOperation; // Only 1 instance of this class is allowed to start

        /// <summary>
        /// Runs a specified method in the background. Shows Loading message.
        /// Then calls the onOperationComplete.
        /// </summary>
        /// <param name="methodToCall">The method that works in the background</param>
        /// <param name="onMethodComplete">the method that works in the main thread, after the method specified in the first param finished</param>
        /// <param name="loadingMsg">the message that will be shown on the loading window</param>
        public TLLoadingForOperation(Form mainForm, Action methodToCall, Action onMethodComplete, string loadingMsg)
        {
            // Only one instance may run at a time, so a second one started before the first
            // completes throws instead of showing a second loading window.
            if (InOperation)
            {
                throw Tools.NewNormevioException("Втори TLLoadingForOperation не може да бъде пуснат докато има друг, който работи. (Ще се покажат 2 loading прозореца?!?!)");
            }

            mainForm.ExcIfNull();
            // A null or empty message falls back to the default loading text.
            if (loadingMsg.IsEmpty()) loadingMsg = DEFAULT_LOADING_MESSAGE;

            methodToCall.ExcIfNull();
            operation = methodToCall;
            onOperationComplete = onMethodComplete;

            var tbgW = new TBGWorker(mainForm, loadingMsg); //Thread BGroundWorker
            tbgW.DoWork += tbgWorker_DoWork;
            tbgW.RunWorkerCompleted += tbgWorker_RunWorkerCompleted;
            // The flag is raised only after every check has passed, so a constructor that throws
            // never leaves it set.
            InOperation = true;
            // Handlers are attached before the worker starts, so DoWork and RunWorkerCompleted are
            // never missed.
            tbgW.RunWorkerAsync(); // must be at the end of the constructor, if not the DoWork will start debugging 
        }

        /// <summary>
        /// Runs on the background thread; it must not touch controls.
        /// </summary>
        void tbgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            operation.ExcIfNull();
            operation.Invoke(); // LongTimeOperation
        }

        void tbgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is cleared before the error is rethrown, so a failed operation does not
            // block later instances.
            InOperation = false;
            // A failure in the operation is rethrown here and the completion callback is skipped.
            if (e.Error != null) throw e.Error;

            // The completion callback is optional; null means nothing runs after the work.
            if (onOperationComplete != null)
                onOperationComplete.Invoke(); //after LongTimeOp done
        }
    }
}
