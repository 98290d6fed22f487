/*
 * Provides a login toolbar with a masked password box, an optional drop-down list, a button that
 * toggles between two database captions, and enter and logout buttons. Entering builds a
 * UPermissions from the password and the database button's checked state and stores it on the
 * hosting BaseForm. When a user is found, the login items are swapped for the logout button, and
 * logging out reverses this. List changes reach the form through ComboBoxPositionChanged only
 * while a user is logged in, and while the password box has focus, a configured scanner listens to
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Normevio.Configurations;
using Normevio.Instruments;
using Normevio.Permissions;

namespace Normevio.Controls
{
    public class UPasswordTS : ToolStrip
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.ToolStripTextBox tstbPass;
        private System.Windows.Forms.ToolStripButton tsbEnter;
        private System.Windows.Forms.ToolStripButton tsbLogOut;
        private System.Windows.Forms.ToolStripLabel tsl;
        private System.Windows.Forms.ToolStripComboBox tscbType;
        private System.Windows.Forms.ToolStripButton tsbDB;

        /// <summary>
        /// By default the list is shown, and filling it leaves nothing selected.
        /// </summary>
        private bool comboBoxVisible = true;
        private bool comboBoxFirstPositionAsEmpty = true;

        public bool ComboBoxVisible
        {
            get { return comboBoxVisible; }
            set { tscbType.Visible = value; comboBoxVisible = value; }
        }

        public List<string> ComboBoxItems
        {
            get
            {
                List<string> items = new List<string>();
                foreach (var item in tscbType.Items)
                {
                    items.Add(item.ToString());
                }
                return items;
            }
            set
            {
                tscbType.Items.Clear();
                foreach (var item in value)
                {
                    tscbType.Items.Add(item);
                }
                if (tscbType.Items.Count > 0)
                {
                    // Read at the moment items are assigned, so ComboBoxFirstPositionAsEmpty must
                    // be set before the list for it to take effect; an empty list skips this step.
                    if (ComboBoxFirstPositionAsEmpty)
                    {
                        tscbType.SelectedIndex = -1;
                    }
                    else
                    {
                        tscbType.SelectedIndex = 0;
                    }

                }
            }
        }

        public int ComboBoxSelectedPosition
        {
            get { return tscbType.SelectedIndex; }
        }

        public bool ComboBoxFirstPositionAsEmpty
        {
            get { return comboBoxFirstPositionAsEmpty; }
            set { comboBoxFirstPositionAsEmpty = value; }
        }
               
        /// <summary>
        /// Автоматичен клас на ToolStrip за въвеждане на парола/ПИН.
        /// </summary>
        public UPasswordTS()
        {
            InitializeComponent();
            tstbPass.TextBox.PasswordChar = '*';
            tsbDB.CheckedChanged += new EventHandler(tsbDB_CheckedChanged);
            // Set after subscribing, so the handler runs now and replaces the unchecked caption
            // from InitializeComponent with the checked one.
            tsbDB.Checked = true;
            tstbPass.Enter += new EventHandler(tstbPass_Enter);
            tstbPass.Leave += new EventHandler(tstbPass_Leave);
        }

        void tstbPass_Leave(object sender, EventArgs e)
        {
            if(NormevioLibConfiguration.Scanner == null) { return; }
            NormevioLibConfiguration.Scanner.StopListen();
        }

        void tstbPass_Enter(object sender, EventArgs e)
        {
            if (NormevioLibConfiguration.Scanner == null) { return; }
            NormevioLibConfiguration.Scanner.Listen(tstbPass);
        }

        void tsbDB_CheckedChanged(object sender, EventArgs e)
        {
            if (tsbDB.Checked == false)
            {
                tsbDB.Text = "База данни ТЕСТ";
            }
            else
            {
                tsbDB.Text = "База данни РЕАЛНА";
            }
        }

        /// <summary>
        /// Автоматичен клас на ToolStrip за въвеждане на парола/ПИН.
        /// </summary>
        public UPasswordTS(IContainer container)
        {
            // Same setup as the parameterless constructor, done after registering this control
            // with the container.
            container.Add(this);
            InitializeComponent();
            tstbPass.TextBox.PasswordChar = '*';
            tsbDB.CheckedChanged += new EventHandler(tsbDB_CheckedChanged);
            tsbDB.Checked = true;
            tstbPass.Enter += new EventHandler(tstbPass_Enter);
            tstbPass.Leave += new EventHandler(tstbPass_Leave);
        }
                
        private void tsbEnter_Click(object sender, EventArgs e)
        {
            if (this.TopLevelControl is IPermissionable)
            {
                //проверка за списък с колеги:
                if (!ComboBoxVisible || ComboBoxSelectedPosition >= 0)
                {
                    // The as-cast result is used without a null check, so the IPermissionable
                    // top-level control must also be a BaseForm. DATABASE receives the button
                    // caption, and UPermissions receives the checked state.
                    var bf = this.TopLevelControl as BaseForm;
                    bf.DATABASE = tsbDB.Text;
                    bf.LogOut = false;
                    bf.LogIn = true;
                    bf.Permissions = new Permissions.UPermissions(tstbPass.Text, tsbDB.Checked);

                    if (bf.Permissions.HasUser)
                    {
                        tsbEnter.Visible = tstbPass.Visible = tsl.Visible = false;
                        tsbLogOut.Visible = true;
                        tsbDB.Visible = false;
                    }
                    else
                    {
                        // No user matched this password, so the text is selected and the next
                        // entry replaces it.
                        tstbPass.SelectAll();
                    }
                }
                (this.TopLevelControl as IPermissionable).BeginWork(tsbDB.Checked);
            }
        }

        private void tsbLogOut_Click(object sender, EventArgs e)
        {
            if (this.TopLevelControl is IPermissionable)
            {
                (this.TopLevelControl as IPermissionable).Permissions.ResetControlsState();

                // Control states are reset through the current permissions before those are
                // replaced by an empty-password UPermissions.
                var bf = this.TopLevelControl as BaseForm;
                bf.LogOut = true;
                bf.LogIn = false;
                bf.Permissions = new Permissions.UPermissions("" , false);

                tsbEnter.Visible = tstbPass.Visible = tsl.Visible = true;
                // Restores the list according to ComboBoxVisible instead of forcing it visible.
                tscbType.Visible = ComboBoxVisible;
                tsbDB.Visible = true;
                tsbLogOut.Visible = false;
                tstbPass.Text = "";
                this.TopLevelControl.Refresh();
            }
        }

        private void tstbPass_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                tsbEnter.PerformClick();
            }
        }   

        private void UPasswordTS_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Pulls focus back to the password box on every repaint while the box is shown,
                // unless the list has focus. Any exception here is ignored.
                if (this.TopLevelControl is Form && !tscbType.Focused && tstbPass.Visible == true)
                {
                    (this.TopLevelControl as Form).ActiveControl = this.tstbPass.Control;
                }
            }
            catch { }
        }

        private void tscbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var bf = this.TopLevelControl as BaseForm;
            // List changes are forwarded to the form only after a successful login.
            if (bf.Permissions != null && bf.Permissions.HasUser)
            {
                bf.ComboBoxPositionChanged(this.ComboBoxSelectedPosition);
            }
        }

        public void SetComboBoxChosenPosition(int selectedIndex)
        {
            // Detaching the handler keeps a programmatic selection from calling
            // ComboBoxPositionChanged; it is reattached afterwards.
            tscbType.SelectedIndexChanged -= tscbType_SelectedIndexChanged;
            tscbType.SelectedIndex = selectedIndex;
            tscbType.SelectedIndexChanged += tscbType_SelectedIndexChanged;
        }

        public void SetComboBoxListWithChosenPosition(List<string> items, int selectedIndex, bool disableSelectedIndexChangedEvent)
        {
            // Rejects an index past the list: with 3 items, index 3 gives 4 > 3 and throws, while
            // -1 passes and clears the selection. The ComboBoxItems setter picks -1 or 0 first,
            // and selectedIndex then overrides it.
            if (selectedIndex + 1 > items.Count) { throw new InvalidOperationException("selectedIndex + 1 > items.Count"); }
            if (disableSelectedIndexChangedEvent) { tscbType.SelectedIndexChanged -= tscbType_SelectedIndexChanged; }
            ComboBoxItems = items;
            tscbType.SelectedIndex = selectedIndex;
            if (disableSelectedIndexChangedEvent) { tscbType.SelectedIndexChanged += tscbType_SelectedIndexChanged; }
        }
        
        public void LogOut()
        {
            // Reuses the logout button's click handler.
            tsbLogOut.PerformClick();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the items in display order. The password box accepts at most 8 characters, the
        /// logout button starts hidden, and the database button toggles Checked on each click,
        /// which fires the caption handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UPasswordTS));
            this.tstbPass = new System.Windows.Forms.ToolStripTextBox();
            this.tsbEnter = new System.Windows.Forms.ToolStripButton();
            this.tsbLogOut = new System.Windows.Forms.ToolStripButton();
            this.tsl = new System.Windows.Forms.ToolStripLabel();
            this.tscbType = new System.Windows.Forms.ToolStripComboBox();
            this.tsbDB = new System.Windows.Forms.ToolStripButton();
            this.SuspendLayout();
            // 
            // tstbPass
            // 
            this.tstbPass.Font = new System.Drawing.Font("Tahoma", 14F);
            this.tstbPass.MaxLength = 8;
            this.tstbPass.Name = "tstbPass";
            this.tstbPass.Size = new System.Drawing.Size(100, 30);
            this.tstbPass.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tstbPass_KeyDown);
            // 
            // tsbEnter
            // 
            this.tsbEnter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbEnter.Image = ((System.Drawing.Image)(resources.GetObject("tsbEnter.Image")));
            this.tsbEnter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEnter.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.tsbEnter.Name = "tsbEnter";
            this.tsbEnter.Size = new System.Drawing.Size(52, 52);
            this.tsbEnter.Text = "Вход";
            this.tsbEnter.Click += new System.EventHandler(this.tsbEnter_Click);
            // 
            // tsbLogOut
            // 
            this.tsbLogOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbLogOut.Image = ((System.Drawing.Image)(resources.GetObject("tsbLogOut.Image")));
            this.tsbLogOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbLogOut.Name = "tsbLogOut";
            this.tsbLogOut.Size = new System.Drawing.Size(52, 22);
            this.tsbLogOut.Text = "Заключване";
            this.tsbLogOut.Visible = false;
            this.tsbLogOut.Click += new System.EventHandler(this.tsbLogOut_Click);
            // 
            // tsl
            // 
            this.tsl.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tsl.Name = "tsl";
            this.tsl.Size = new System.Drawing.Size(44, 19);
            this.tsl.Text = "Вход";
            // 
            // tscbType
            // 
            this.tscbType.AutoSize = false;
            this.tscbType.DropDownHeight = 160;
            this.tscbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbType.Font = new System.Drawing.Font("Tahoma", 12F);
            this.tscbType.IntegralHeight = false;
            this.tscbType.Margin = new System.Windows.Forms.Padding(2, 2, 5, 2);
            this.tscbType.MaxDropDownItems = 12;
            this.tscbType.Name = "tscbType";
            this.tscbType.Size = new System.Drawing.Size(250, 27);
            this.tscbType.SelectedIndexChanged += new System.EventHandler(this.tscbType_SelectedIndexChanged);
            // 
            // tsbDB
            // 
            this.tsbDB.AutoSize = false;
            this.tsbDB.AutoToolTip = false;
            this.tsbDB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.tsbDB.CheckOnClick = true;
            this.tsbDB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbDB.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tsbDB.Image = ((System.Drawing.Image)(resources.GetObject("tsbDB.Image")));
            this.tsbDB.ImageTransparentColor = System.Drawing.Color.Aquamarine;
            this.tsbDB.Name = "tsbDB";
            this.tsbDB.Size = new System.Drawing.Size(200, 27);
            this.tsbDB.Text = "База данни ТЕСТ";
            // 
            // UPasswordTS
            // 
            this.ImageScalingSize = new System.Drawing.Size(48, 48);
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbLogOut,
            this.tsl,
            this.tstbPass,
            this.tscbType,
            this.tsbEnter,
            this.tsbDB});
            this.Tag = "Pass";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UPasswordTS_Paint);
            this.ResumeLayout(false);
        }
    }   
}
