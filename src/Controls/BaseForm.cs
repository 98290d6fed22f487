using System.Windows.Forms;
using Normevio.Permissions;

namespace Normevio.Controls
{
    /// <summary>
    /// Форма с вход (UPasswordTS), чиито контроли с права се скриват или заключват според ролята
    /// на влезлия потребител.
    /// </summary>
    public class BaseForm : Form, IPermissionable
    {
        private System.ComponentModel.IContainer components = null;
        private UPermissions permissions;

        public BaseForm()
        {
            InitializeComponent();
            // Формата започва без влязъл потребител, както след изход.
            Permissions = new UPermissions("", false);
        }

        /// <summary>Текстът на избраната база данни (реална или тест).</summary>
        public string DATABASE { get; set; }
        public bool LogIn { get; set; }
        public bool LogOut { get; set; }

        /// <summary>
        /// Правата на влезлия потребител. Щом се сменят, всички контроли с права на формата ги
        /// прилагат.
        /// </summary>
        public UPermissions Permissions
        {
            get { return permissions; }
            set
            {
                permissions = value;
                ApplyPermissions(Controls);
            }
        }

        private void ApplyPermissions(Control.ControlCollection controls)
        {
            foreach (Control ctrl in controls)
            {
                if (ctrl is IUControlPermissions ui)
                {
                    ui.SetDefaultCodeProperties(ctrl);
                    ui.SetTPermissions(ctrl);
                }
                if (ctrl is ToolStrip ts)
                {
                    ApplyPermissions(ts.Items);
                }
                ApplyPermissions(ctrl.Controls);
            }
        }

        private void ApplyPermissions(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item is IUControlPermissions ui)
                {
                    ui.SetDefaultCodeProperties(item);
                    ui.SetTPermissions(item);
                }
            }
        }

        /// <summary>
        /// Извиква се, когато влязъл потребител избере колега от списъка на UPasswordTS.
        /// </summary>
        public virtual void ComboBoxPositionChanged(int position)
        {
        }

        /// <summary>
        /// Извиква се след опит за вход; b е true при реална база данни.
        /// </summary>
        public virtual void BeginWork(bool b)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Name = "BaseForm";
        }
    }
}
