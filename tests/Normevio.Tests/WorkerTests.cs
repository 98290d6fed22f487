/*
 * Checks TLLoadingForOperation and TBGWorker: the work delegate runs on another thread while a
 * modal ULoadingForm shows a message, and afterwards the completion callback or RunWorkerCompleted
 * runs on the UI thread. Each test runs inside Ui.WithUiContext, which supplies the owner form.
 * The tests assert as soon as the constructor or RunWorkerAsync call returns, so they rely on
 * those calls coming back only once the operation has finished. WatchLoading records the loading
 * window texts seen in the meantime, and a failing operation surfaces through
 * Application.ThreadException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Normevio.Controls;
using Normevio.Instruments;
using Xunit;

namespace Normevio.Tests
{
    public class WorkerTests
    {
        /// <summary>Keeps the messages of the loading windows that open while it lives.</summary>
        private static System.Windows.Forms.Timer WatchLoading(List<string> shown)
        {
            // A Windows Forms timer ticks on the UI thread, so it can poll only while that thread
            // pumps messages, as it does while the modal loading window is open. Each message text
            // is added once.
            var timer = new System.Windows.Forms.Timer { Interval = 10 };
            timer.Tick += (s, e) =>
            {
                foreach (var f in Application.OpenForms.OfType<ULoadingForm>().Where(f => f.Visible && f.Modal))
                {
                    if (!shown.Contains(f.Controls[0].Text)) { shown.Add(f.Controls[0].Text); }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void OperationRunsInTheBackgroundBehindTheLoadingWindowThenCompletesOnTheUiThread()
        {
            Ui.WithUiContext(form =>
            {
                var shown = new List<string>();
                // worker starts equal to ui, so the NotEqual check also fails if the work never
                // ran; completed starts at -1 for the same reason.
                int ui = Thread.CurrentThread.ManagedThreadId, worker = ui, completed = -1;
                Exception second = null;
                using (WatchLoading(shown))
                {
                    new TLLoadingForOperation(form, () =>
                    {
                        worker = Thread.CurrentThread.ManagedThreadId;
                        // Starting a second operation from inside the first must throw
                        // NormevioLibException. Record.Exception keeps that exception for the
                        // assert instead of letting it escape on the worker thread.
                        second = Record.Exception(() => new TLLoadingForOperation(form, () => { }, null, null));
                        // Keeps the loading window open long enough for the 10 ms watcher to
                        // record it.
                        Thread.Sleep(300);
                    }, () => completed = Thread.CurrentThread.ManagedThreadId, "Моля, изчакайте");
                }
                Assert.NotEqual(ui, worker);
                Assert.Equal(ui, completed);
                Assert.IsType<NormevioLibException>(second);
                Assert.Equal(new[] { "Моля, изчакайте" }, shown);
            });
        }

        [Fact]
        public void OperationErrorIsRethrownOnTheUiThreadAndTheNextOperationMayStart()
        {
            Ui.WithUiContext(form =>
            {
                var errors = new List<Exception>();
                // The work's exception does not come out of the constructor. It reaches this
                // handler on the UI thread, and Ui.Pump lets that happen before the asserts.
                ThreadExceptionEventHandler handler = (s, e) => errors.Add(e.Exception);
                Application.ThreadException += handler;
                bool completed = false;
                var shown = new List<string>();
                try
                {
                    using (WatchLoading(shown))
                    {
                        new TLLoadingForOperation(form, () => { Thread.Sleep(200); throw new InvalidOperationException("boom"); },
                            () => completed = true, "");
                        Ui.Pump();
                        Assert.Equal("boom", Assert.Single(errors).Message);
                        // A failed operation skips its completion callback.
                        Assert.False(completed);

                        // This operation has a null message, the earlier one an empty message, yet
                        // shown ends up holding only the default text. This second operation
                        // completes, so a failure does not block the next start.
                        new TLLoadingForOperation(form, () => Thread.Sleep(200), () => completed = true, null);
                        Assert.True(completed);
                        Assert.Equal(new[] { "Зареждане..." }, shown);
                    }
                }
                finally
                {
                    // The handler is removed in finally so it does not outlive this test.
                    Application.ThreadException -= handler;
                }
            });
        }

        /// <summary>
        /// Records the thread DoWork ran on, so the test can see that the worker called it.
        /// </summary>
        private class Job : IBGDoWorking
        {
            public int Thread;
            public void DoWork() => Thread = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        [Fact]
        public void WorkerArgumentThatDoesItsOwnWorkComesBackAsTheResult()
        {
            Ui.WithUiContext(form =>
            {
                var job = new Job();
                object result = null;
                var worker = new TBGWorker(form, "…");
                worker.RunWorkerCompleted += (s, e) => result = e.Result;
                // A job that implements IBGDoWorking is run by the worker itself and comes back
                // unchanged as e.Result.
                worker.RunWorkerAsync(job);
                Assert.Same(job, result);
                Assert.NotEqual(0, job.Thread);
            });
        }
    }
}
