/*
 * Shared helpers that drive Windows Forms for the tests. Ui shows controls on a form, pumps
 * messages, moves focus and calls protected handlers by reflection. UiContext, installed by
 * WithUiContext, sends exceptions from posted callbacks to Application.ThreadException.
 * MessageBoxAnswer closes message boxes from a timer. TestPermissionData supplies users and
 * permissions and installs itself into UPermissions. Parallel runs are off, since these helpers
 * change shared state such as the thread culture and UPermissions.GetDbDataClass.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Normevio.Controls;
using Normevio.Permissions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Normevio.Tests
{
    /// <summary>Drives forms and controls the way a user would, under Xvfb.</summary>
    internal static class Ui
    {
        public static void EnUs()
        {
            // Changes only the current thread's culture and is not undone afterwards.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        }

        public static T Show<T>(T form, params Control[] controls) where T : Form
        {
            int top = 0;
            foreach (var c in controls)
            {
                // Stacks controls 40 pixels apart, starting at 40, so they do not overlap; tool
                // strips keep their own position.
                if (!(c is ToolStrip)) { c.Top = top += 40; }
                form.Controls.Add(c);
            }
            form.Show();
            Pump();
            return form;
        }

        public static Form Show(params Control[] controls) => Show(new Form(), controls);

        public static void Pump()
        {
            // Several passes let messages that are posted while others are handled run as well.
            for (int i = 0; i < 5; i++) { Application.DoEvents(); }
        }

        public static bool PumpUntil(Func<bool> done, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            // Pumps every 5 ms until done is true or ms milliseconds pass; done is checked once
            // more, so a condition met at the deadline still counts.
            while (!done() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(5); }
            return done();
        }

        public static void Focus(Control c)
        {
            c.Focus();
            Pump();
        }

        /// <summary>Enters the box and types the text.</summary>
        public static void Type(UTextBox box, string text)
        {
            // Focus comes first so the box's enter handling runs before the text changes.
            Focus(box.uTextBox);
            box.uText = text;
        }

        /// <summary>A key typed in a control, through the control's own KeyPress handlers.</summary>
        public static void Key(Control c, char key)
        {
            Protected(c, "OnKeyPress", new KeyPressEventArgs(key));
        }

        public static void Protected(object target, string method, params object[] args)
        {
            // Takes the first method with that name and argument count whose first parameter
            // accepts args[0], so args must not be empty.
            var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length
                            && x.GetParameters()[0].ParameterType.IsInstanceOfType(args[0]));
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Runs the body with a shown form under the Windows Forms context, as a program's
        /// UI thread has.</summary>
        public static void WithUiContext(Action<Form> body)
        {
            var previous = SynchronizationContext.Current;
            try
            {
                using (var form = Show())
                {
                    // Mono puts its own context in place when the first control is made.
                    SynchronizationContext.SetSynchronizationContext(new UiContext());
                    body(form);
                }
            }
            finally
            {
                // Restores the previous context even when body throws.
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }

    /// <summary>As on the .NET Framework, an exception in a posted callback reaches
    /// Application.ThreadException; Mono's context keeps it in an async result nobody reads.</summary>
    internal sealed class UiContext : SynchronizationContext
    {
        /// <summary>
        /// Only Post differs from this wrapped context; Send passes straight through.
        /// </summary>
        private readonly WindowsFormsSynchronizationContext forms = new WindowsFormsSynchronizationContext();

        public override void Post(SendOrPostCallback d, object state) =>
            forms.Post(s => { try { d(s); } catch (Exception e) { Application.OnThreadException(e); } }, state);

        public override void Send(SendOrPostCallback d, object state) => forms.Send(d, state);

        /// <summary>
        /// Returns itself, so copies keep the same error routing.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;
    }

    /// <summary>Answers the message boxes that open while it lives, and keeps what they showed.</summary>
    internal sealed class MessageBoxAnswer : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so it keeps firing while a modal box pumps
        /// messages.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
        public readonly List<string> Messages = new List<string>();

        public MessageBoxAnswer(DialogResult answer)
        {
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) { return; }
                // The box text is read from a private field by reflection; if the field is absent,
                // the part after | is empty.
                Messages.Add(box.Text + "|" + box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(box));
                // Setting DialogResult closes the modal box with the chosen answer.
                box.DialogResult = answer;
            };
            timer.Start();
        }

        /// <summary>
        /// Once disposed, the timer stops and later boxes stay open.
        /// </summary>
        public void Dispose() => timer.Dispose();
    }

    /// <summary>The calling program's user and permission data: passwords "1111" (role 1) and
    /// "2222" (role 2).</summary>
    internal class TestPermissionData : IUGetDataForPermissions
    {
        /// <summary>
        /// Role 1 hides control 10 and makes 11 read-only; role 2 makes 11 both hidden and
        /// read-only.
        /// </summary>
        public readonly Dictionary<int, List<TPermission>> Roles = new Dictionary<int, List<TPermission>>
        {
            [1] = new List<TPermission> { Perm(10, hidden: true), Perm(11, readOnly: true) },
            [2] = new List<TPermission> { Perm(11, hidden: true, readOnly: true) },
        };

        public static TPermission Perm(int control, bool hidden = false, bool readOnly = false) =>
            new TPermission { Control = new TControl { ID = control }, Hidden = hidden, ReadOnly = readOnly };

        public TUser GetUser(string pass, ref string error, bool IsRealDB)
        {
            if (pass == "1111" || pass == "2222")
            {
                // The first digit gives the role, so 1111 yields role 1 and operator code 101.
                int role = pass[0] - '0';
                return new TUser { OperatorCode = 100 + role, Role = new TRole { ID = role } };
            }
            // Any other password sets error and returns null.
            error = "Грешна парола";
            return null;
        }

        public List<TPermission> GetPermissions(int roleID) =>
            Roles.TryGetValue(roleID, out var list) ? list.ToList() : new List<TPermission>();

        public static TestPermissionData Install()
        {
            var data = new TestPermissionData();
            // A static setting, so it stays in force for later tests until replaced.
            UPermissions.GetDbDataClass = data;
            return data;
        }
    }
}
