using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Normevio.Configurations;
using Normevio.Controls;
using Normevio.Instruments;
using Normevio.Permissions;
using Xunit;

namespace Normevio.Tests
{
    /// <summary>The calling program's form.</summary>
    public class LoginForm : BaseForm
    {
        public readonly List<string> Calls = new List<string>();
        public readonly UPasswordTS Strip = new UPasswordTS { ComboBoxVisible = false };
        public override void BeginWork(bool b) => Calls.Add("BeginWork " + b + " " + Permissions.HasUser);
        public override void ComboBoxPositionChanged(int position) => Calls.Add("Combo " + position);

        public ToolStripTextBox Password => Strip.tstbPass;
        public ToolStripItem Item(string name) => Strip.Items.Cast<ToolStripItem>().First(i => i.Name == name);

        public void LogInWith(string password)
        {
            Ui.Focus(Password.Control);
            Password.Text = password;
            Ui.Protected(Password.TextBox, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            Ui.Pump();
        }
    }

    /// <summary>The calling program's barcode scanner.</summary>
    internal class RecordingScanner : IScanner
    {
        public readonly List<string> Calls = new List<string>();
        public void Listen(ToolStripTextBox textBox) => Calls.Add("Listen " + textBox.Name);
        public void StopListen() => Calls.Add("StopListen");
    }

    public class PermissionsTests
    {
        [Fact]
        public void LoginStripLogsInWithTheChosenDatabaseAndColleagueAndLogsOut()
        {
            var data = TestPermissionData.Install();
            var scanner = new RecordingScanner();
            NormevioLibConfiguration.Scanner = scanner;
            var form = new LoginForm();
            form.Strip.ComboBoxVisible = true;
            form.Strip.ComboBoxItems = new List<string> { "Иван", "Петя" };
            var combo = (ToolStripComboBox)form.Item("tscbType");
            try
            {
                var other = new TextBox();
                using (Ui.Show(form, form.Strip, other))
                {
                    Ui.Focus(form.Password.Control);
                    Assert.Equal("Listen tstbPass", scanner.Calls.Last());
                    Ui.Focus(other);
                    Assert.Equal("StopListen", scanner.Calls.Last());

                    form.LogInWith("1111");
                    Assert.Equal("BeginWork True False", form.Calls.Last());
                    Assert.False(form.Permissions.HasUser);

                    combo.SelectedIndex = 1;
                    form.Item("tsbDB").PerformClick();
                    Assert.Equal("База данни ТЕСТ", form.Item("tsbDB").Text);
                    form.LogInWith("9999");
                    Assert.Equal("BeginWork False False", form.Calls.Last());
                    Assert.Equal("Грешна парола", form.Permissions.Error);
                    Assert.True(form.Password.Visible);

                    form.Password.Text = "2222";
                    form.Item("tsbEnter").PerformClick();
                    Ui.Pump();
                    Assert.Equal("BeginWork False True", form.Calls.Last());
                    Assert.Equal(2, form.Permissions.RoleID);
                    Assert.Equal("База данни ТЕСТ", form.DATABASE);
                    Assert.True(form.LogIn && !form.Password.Visible && form.Item("tsbLogOut").Visible);

                    combo.SelectedIndex = 0;
                    Assert.Equal("Combo 0", form.Calls.Last());
                    Assert.Equal(new[] { "BeginWork True False", "BeginWork False False", "BeginWork False True", "Combo 0" }, form.Calls);

                    form.Strip.LogOut();
                    Assert.True(form.LogOut && form.Password.Visible && !form.Permissions.HasUser);
                    Assert.Equal("", form.Password.Text);
                }
            }
            finally
            {
                NormevioLibConfiguration.Scanner = null;
            }
        }

        [Fact]
        public void RoleHidesAndLocksTaggedControlsUntilLogout()
        {
            TestPermissionData.Install();
            var box = new UTextBox { Tag = "10" };
            var check = new UCheckBox { Tag = "11" };
            var group = new UGroupBox { Tag = "11" };
            var status = new UStatusStrip { Tag = "10", Dock = DockStyle.None };
            var text = new UToolStripTextBox { Tag = "11" };
            var drop = new UToolStripDropDownButton { Tag = "10", Text = "d" };
            var split = new UToolStripSplitButton { Tag = "11", Text = "s" };
            var strip = new ToolStrip { Dock = DockStyle.None };
            strip.Items.AddRange(new ToolStripItem[] { text, drop, split });
            var form = new LoginForm();
            using (Ui.Show(form, form.Strip, box, check, group, status, strip))
            {
                check.Enabled = false;
                form.LogInWith("1111");
                Assert.Equal(new[] { "BeginWork True True" }, form.Calls);
                Assert.False(box.Visible || status.Visible || drop.Visible);
                Assert.True(check.Visible && group.Visible && text.Visible && split.Visible);
                Assert.False(check.Enabled || group.Enabled || text.Enabled || split.Enabled);

                group.Enabled = true;
                split.Enabled = true;
                text.Enabled = true;
                Assert.False(group.Enabled || split.Enabled || text.Enabled);

                form.Strip.LogOut();
                Assert.True(box.Visible && status.Visible && drop.Visible);
                Assert.True(group.Enabled && split.Enabled && text.Enabled);
                Assert.False(check.Enabled);
            }
        }

        [Fact]
        public void TabPageHiddenAndReadOnlyForTheRoleCannotBeSelected()
        {
            TestPermissionData.Install();
            var tabs = new UTabControl { Height = 100 };
            var locked = new TabPage("locked") { Tag = "11" };
            var open = new TabPage("open");
            tabs.TabPages.AddRange(new[] { locked, open });
            var form = new LoginForm();
            using (Ui.Show(form, form.Strip, tabs))
            {
                form.Permissions = null;
                tabs.SelectedTab = open;
                tabs.SelectedTab = locked;
                Assert.Same(locked, tabs.SelectedTab);

                form.LogInWith("2222");
                tabs.SelectedTab = open;
                tabs.SelectedTab = locked;
                Assert.Same(open, tabs.SelectedTab);

                form.Strip.LogOut();
                tabs.SelectedTab = locked;
                tabs.Visible = false;
                form.LogInWith("2222");
                tabs.Visible = true;
                Assert.Same(open, tabs.SelectedTab);
            }
        }

        [Fact]
        public void TabPageIsBlockedOnlyWhenBothHiddenAndReadOnly()
        {
            var data = TestPermissionData.Install();
            data.Roles[1] = new List<TPermission> { TestPermissionData.Perm(1, hidden: true), TestPermissionData.Perm(2, readOnly: true),
                TestPermissionData.Perm(3, hidden: true, readOnly: true) };
            var tabs = new UTabControl { Height = 100 };
            var pages = new[] { "", "1", "2", "3" }.Select(t => new TabPage(t) { Tag = t }).ToArray();
            tabs.TabPages.AddRange(pages);
            var form = new LoginForm();
            using (Ui.Show(form, form.Strip, tabs))
            {
                form.LogInWith("1111");
                var selectable = pages.Where(p => { tabs.SelectedTab = p; return tabs.SelectedTab == p; });
                Assert.Equal(new[] { "", "1", "2" }, selectable.Select(p => p.Text));
            }
        }

        [Fact]
        public void PermissionsNeverShowOrEnableWhatTheCodeTurnedOff()
        {
            TestPermissionData.Install();
            var hiddenByCode = new UTextBox { Tag = "12" };
            var lockedByCode = new UCheckBox { Tag = "12" };
            var form = new LoginForm();
            using (Ui.Show(form, form.Strip, hiddenByCode, lockedByCode))
            {
                hiddenByCode.Visible = false;
                lockedByCode.Enabled = false;
                form.LogInWith("2222");
                Assert.False(hiddenByCode.Visible || lockedByCode.Enabled);

                hiddenByCode.Visible = true;
                form.Strip.LogOut();
                Assert.True(hiddenByCode.Visible);
                Assert.False(lockedByCode.Enabled);
            }
        }

        [Fact]
        public void UPermissionsGivesTheLastPermissionOfATagAndReloadsAndResets()
        {
            var data = TestPermissionData.Install();
            data.Roles[1].Add(TestPermissionData.Perm(10, readOnly: true));
            var perms = new UPermissions("1111", true);
            Assert.Equal(101, perms.UserID);
            Assert.Equal(new Perms { ReadOnly = true }, perms.GetCtlPerms("10"));
            Assert.Equal(new Perms { ReadOnly = true }, perms.GetCtlPerms(11));
            Assert.Equal(new Perms(), perms.GetCtlPerms("99"));

            data.Roles[1] = new List<TPermission> { TestPermissionData.Perm(99, hidden: true) };
            perms.Reload();
            Assert.True(perms.GetCtlPerms("99").Hidden);

            var box = new UTextBox { Tag = "99" };
            var free = new UTextBox { Tag = "98" };
            Assert.True(perms.GetCtlPerms("99", box).Hidden);
            perms.GetCtlPerms("98", free);
            box.SetPermVisible(false);
            free.SetPermVisible(false);
            Assert.Throws<NormevioLibException>(() => perms.GetCtlPerms("99", new TextBox()));

            perms.ResetControlsState();
            Assert.True(box.Visible);
            Assert.False(free.Visible);
            Assert.False(perms.HasUser);
            Assert.Equal(new Perms(), perms.GetCtlPerms("99"));
        }

        [Fact]
        public void UPermissionsWithoutAUserOrDataClass()
        {
            TestPermissionData.Install();
            var perms = new UPermissions("0000", false);
            Assert.False(perms.HasUser);
            Assert.Equal("Грешна парола", perms.Error);
            Assert.Equal(new Perms(), perms.GetCtlPerms("10"));

            UPermissions.GetDbDataClass = null;
            Assert.Throws<NormevioLibException>(() => new UPermissions("1111", true));
        }
    }
}
