using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Normevio.Configurations;
using Normevio.Controls;
using Normevio.Permissions;

namespace NormevioExample
{
    /// <summary>
    /// A calling program: a login form whose tagged controls the role of the logged-in user hides
    /// or locks. Passwords: 1111 (склад) and 2222 (офис).
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            NormevioLibConfiguration.LogError = message => Console.Error.WriteLine(message);
            UPermissions.GetDbDataClass = new Users();
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }

    /// <summary>The program's users and role permissions, kept in memory instead of a database.</summary>
    internal class Users : IUGetDataForPermissions
    {
        private static TPermission Perm(int control, bool hidden, bool readOnly) =>
            new TPermission { Control = new TControl { ID = control }, Hidden = hidden, ReadOnly = readOnly };

        private readonly Dictionary<int, List<TPermission>> roles = new Dictionary<int, List<TPermission>>
        {
            // склад: no prices, no reports, nothing to search or print
            [1] = new List<TPermission> { Perm(1, true, false), Perm(3, false, true), Perm(4, true, true), Perm(6, true, false), Perm(7, false, true) },
            // офис: prices read-only, no saving
            [2] = new List<TPermission> { Perm(1, false, true), Perm(5, true, false), Perm(8, false, true) },
        };

        public TUser GetUser(string pass, ref string error, bool IsRealDB)
        {
            switch (pass)
            {
                case "1111": return new TUser { OperatorCode = 11, Role = new TRole { ID = 1 } };
                case "2222": return new TUser { OperatorCode = 22, Role = new TRole { ID = 2 } };
                default: error = "Няма потребител с тази парола."; return null;
            }
        }

        public List<TPermission> GetPermissions(int roleID) =>
            roles.TryGetValue(roleID, out var list) ? list : new List<TPermission>();
    }

    internal class Article : IChangeable
    {
        public string Name { get; set; } = "Болт М8";
        public decimal Price { get; set; } = 0.35m;
        public int Quantity { get; set; } = 1200;
        public DateTime Delivered { get; set; } = DateTime.Today;
        public string Email { get; set; } = "sklad@firma.bg";
        public bool Active { get; set; } = true;
        public bool IsChanged { get; set; }
    }

    internal class MainForm : BaseForm
    {
        private static readonly string[] Colleagues = { "Иван Петров", "Мария Георгиева" };
        private readonly Article article = new Article();
        private readonly Label changed = new Label { AutoSize = true, Text = "Без промени" };

        public MainForm()
        {
            Text = "Normevio - пример";
            ClientSize = new System.Drawing.Size(640, 480);

            var login = new UPasswordTS { ComboBoxFirstPositionAsEmpty = false };

            var tools = new ToolStrip { Dock = DockStyle.Bottom };
            var save = new UToolStripSplitButton { Text = "Запис", Tag = "5" };
            save.DropDownItems.Add("Запис и нов");
            var reports = new UToolStripDropDownButton { Text = "Справки", Tag = "6" };
            reports.DropDownItems.Add("Наличности");
            var search = new UToolStripTextBox { Tag = "7" };
            tools.Items.AddRange(new ToolStripItem[] { save, reports, search });

            var source = new UBindingSource();
            source.DataSource = new List<Article> { article };
            var name = Field("Име (поне 3 знака)", FieldType.String, 10, source, "Name");
            name.MinLength = 3;
            var quantity = Field("Количество (1 - 10 000)", FieldType.Int32, 55, source, "Quantity");
            quantity.MinValue = 1;
            quantity.MaxValue = 10000;
            var delivered = Field("Доставка", FieldType.Date, 100, source, "Delivered");
            var email = Field("Имейл", FieldType.eMail, 145, source, "Email");
            var active = new UCheckBox { Text = "Активен", Tag = "3", Left = 10, Top = 190, AutoSize = true };
            active.DataBindings.Add("Checked", source, "Active");
            changed.Location = new System.Drawing.Point(10, 215);

            var prices = new UGroupBox { Text = "Цени", Tag = "1", Left = 10, Top = 10, Width = 180, Height = 80 };
            var price = Field("Цена", FieldType.Decimal, 25, source, "Price");
            price.uDigs = Digits.D2;
            price.Tag = "8";
            prices.Controls.Add(price);

            var tabs = new UTabControl { Left = 10, Top = 100, Width = 420, Height = 270 };
            var articlePage = new TabPage("Артикул");
            articlePage.Controls.AddRange(new Control[] { name, quantity, delivered, email, active, changed });
            var reportsPage = new TabPage("Отчети") { Tag = "4" };
            reportsPage.Controls.Add(new Label { Text = "Отчети за месеца", AutoSize = true, Top = 10, Left = 10 });
            tabs.TabPages.AddRange(new[] { articlePage, reportsPage });

            var body = new Panel { Dock = DockStyle.Fill };
            body.Controls.AddRange(new Control[] { prices, tabs });

            Controls.Add(body);
            Controls.Add(tools);
            Controls.Add(login);
            Controls.Add(new UStatusBar());
            // The strip reports the chosen colleague to its form, so it is filled once on the form.
            login.ComboBoxItems = Colleagues.ToList();
        }

        private UTextBox Field(string label, FieldType type, int top, BindingSource source, string property)
        {
            var box = new UTextBox { uLText = label, uType = type, Left = 10, Top = top, Width = 160 };
            // Empty text is rejected too, also for the name and the e-mail.
            box.ShowEmpty = false;
            box.DataBindings.Add("Text", source, property);
            box.Validated += (s, e) => changed.Text = article.IsChanged ? "Записът е променен" : "Без промени";
            return box;
        }

        public override void BeginWork(bool b)
        {
            if (Permissions.HasUser)
            {
                UStatusBar.SetSuccess($"Вход: оператор {Permissions.UserID}, роля {Permissions.RoleID}, {DATABASE}.");
            }
            else
            {
                UStatusBar.SetError(Permissions.Error);
            }
        }

        public override void ComboBoxPositionChanged(int position)
        {
            UStatusBar.SetInfo("Колега: " + Colleagues[position]);
        }
    }
}
