/*
 * Builds a settings page with a left menu of five buttons and a content cell on the right, and
 * puts a new panel in that cell for each menu click. On load the button texts are translated
 * first, and then General is clicked so a panel shows from the start. The click handlers,
 * HighlightMenu and MouseLeave share currentTab to keep the selected button coloured. The parent
 * form must be a MainForm, because several methods cast ParentForm to it.
 */
using Common.Client.Models;
using Common.Client.Windows.Extensions;
using RemoteSupport.Controls;
using RemoteSupport.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RemoteSupport
{
    public class SettingsControl : UserControl, IRefreshTranslatedTexts, IRefreshPreviewPosition
    {
        /// <summary>
        /// The menu button whose panel is shown. The constructor sets it to General so MouseLeave
        /// has a value to compare against before any click.
        /// </summary>
        private Button currentTab;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanelMain;
        private Label label1;
        private FlowLayoutPanel flowLayoutPanelMenu;
        private Button buttonGeneral;
        private Button buttonUnattended;
        private Button buttonUpdate;
        private Button buttonComputerDetails;
        private Button buttonCustomization;

        public SettingsControl()
        {
            this.InitializeComponent();
            this.currentTab = this.buttonGeneral;
        }

        private void SettingsControl_Load(object sender, EventArgs e)
        {
            this.RefreshTranslatedTexts();
            // Runs the General click handler, which fills the content cell. Without it the cell
            // stays empty until the user clicks.
            this.buttonGeneral.PerformClick();
        }

        /// <summary>
        /// Refreshes the parent form's texts first, then the menu labels, then resizes buttons
        /// whose translated text is too wide for one line.
        /// </summary>
        public void RefreshTranslatedTexts()
        {
            ((MainForm)this.ParentForm).RefreshTranslatedTexts();

            this.buttonGeneral.Text = Common.Client.Lang.Translate("V3", "General");
            this.buttonUnattended.Text = Common.Client.Lang.Translate("V3", "Unattended");
            this.buttonUpdate.Text = Common.Client.Lang.Translate("V3", "Reporting");
            this.buttonComputerDetails.Text = Common.Client.Lang.Translate("V3", "ComputerInfo");
            this.buttonCustomization.Text = Common.Client.Lang.Translate("V3", "Customization");

            foreach (Button btn in this.flowLayoutPanelMenu.Controls)
            {
                // Text wider than 200 pixels on one line is measured again, wrapped at 180 pixels,
                // and the button height is set to that wrapped height.
                if (TextRenderer.MeasureText(btn.Text, btn.Font).Width > 200)
                {
                    using (var g = this.CreateGraphics())
                    {
                        TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                        Size size = new Size(180, 0);
                        Size sizeNeeded = TextRenderer.MeasureText(btn.Text, btn.Font, size, flags);
                        btn.Width = 150;
                        btn.Height = sizeNeeded.Height;
                    }
                }
            }
        }

        private void buttonGeneral_Click(object sender, EventArgs e)
        {
            MainForm parent = (MainForm)this.ParentForm;
            // The user info is refreshed before the panel is built.
            parent.RefreshUserInfo(true);

            this.Display(new GeneralSettingsControl(false));
            this.currentTab = this.buttonGeneral;
            this.HighlightMenu();
        }

        private void buttonUnattended_Click(object sender, EventArgs e)
        {
            this.Display(new UnattendedControl());
            this.currentTab = this.buttonUnattended;
            this.HighlightMenu();
        }

        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            this.Display(new ReportingControl());
            this.currentTab = this.buttonUpdate;
            this.HighlightMenu();
        }

        private void buttonComputerDetails_Click(object sender, EventArgs e)
        {
            this.Display(new ComputerInfoControl());
            this.currentTab = this.buttonComputerDetails;
            this.HighlightMenu();
        }

        private void buttonCustomization_Click(object sender, EventArgs e)
        {
            MainForm parent = (MainForm)this.ParentForm;
            parent.RefreshUserInfo(true);

            this.Display(new CustomizationControl());
            this.currentTab = this.buttonCustomization;
            this.HighlightMenu();
        }

        private void Display(System.Windows.Forms.Control control)
        {
            // Column 2, row 0 is the content cell. Columns 0 and 1 hold the menu and the 3-pixel
            // divider label.
            System.Windows.Forms.Control current = this.tableLayoutPanelMain.GetControlFromPosition(2, 0);
            // A new panel replaces the shown one only when their types differ, so clicking the tab
            // that is already open keeps the existing panel.
            if (current == null || (current != null && !current.GetType().Equals(control.GetType())))
            {
                if (current != null)
                    current.Dispose();

                this.tableLayoutPanelMain.Controls.Remove(current);
                this.tableLayoutPanelMain.Controls.Add(control, 2, 0);
            }
            else
            {
                // The panel built for the click is not shown.
                control.Dispose();
            }
        }

        /// <summary>
        /// Greys every menu button, then colours only the current tab.
        /// </summary>
        private void HighlightMenu()
        {
            foreach (System.Windows.Forms.Control btn in this.flowLayoutPanelMenu.Controls)
                btn.ForeColor = ArgbColor.Grey.ToWindowsColor();

            this.currentTab.ForeColor = ArgbColor.MainColor.ToWindowsColor();
        }

        public void RefreshPreviewPosition()
        {
            // Forwards the call only if the shown panel implements the interface. Otherwise
            // nothing happens.
            IRefreshPreviewPosition control = this.tableLayoutPanelMain.GetControlFromPosition(2, 0) as IRefreshPreviewPosition;
            if (control != null)
                control.RefreshPreviewPosition();
        }

        private void button_MouseEnter(object sender, EventArgs e)
        {
            Button sendingButton = (Button)sender;
            sendingButton.ForeColor = ArgbColor.MainColor.ToWindowsColor();
        }

        private void button_MouseLeave(object sender, EventArgs e)
        {
            Button sendingButton = (Button)sender;

            // The selected tab keeps its highlight when the pointer leaves it.
            if (sendingButton != this.currentTab)
                sendingButton.ForeColor = ArgbColor.Grey.ToWindowsColor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three columns: a 200-pixel menu, a 3-pixel grey divider and a content column
        /// that takes the remaining width. Each button is 180 pixels wide and at least 50 high.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanelMenu = new System.Windows.Forms.FlowLayoutPanel();
            buttonGeneral = new System.Windows.Forms.Button();
            buttonUnattended = new System.Windows.Forms.Button();
            buttonUpdate = new System.Windows.Forms.Button();
            buttonComputerDetails = new System.Windows.Forms.Button();
            buttonCustomization = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            tableLayoutPanelMain.SuspendLayout();
            flowLayoutPanelMenu.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            tableLayoutPanelMain.ColumnCount = 3;
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.Controls.Add(flowLayoutPanelMenu, 0, 0);
            tableLayoutPanelMain.Controls.Add(label1, 1, 0);
            tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelMain.Location = new Point(0, 0);
            tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 1;
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanelMain.Size = new Size(888, 281);
            tableLayoutPanelMain.TabIndex = 1;
            // 
            // flowLayoutPanelMenu
            // 
            flowLayoutPanelMenu.AutoScroll = true;
            flowLayoutPanelMenu.Controls.Add(buttonGeneral);
            flowLayoutPanelMenu.Controls.Add(buttonUnattended);
            flowLayoutPanelMenu.Controls.Add(buttonUpdate);
            flowLayoutPanelMenu.Controls.Add(buttonComputerDetails);
            flowLayoutPanelMenu.Controls.Add(buttonCustomization);
            flowLayoutPanelMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanelMenu.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            flowLayoutPanelMenu.Location = new Point(0, 0);
            flowLayoutPanelMenu.Margin = new System.Windows.Forms.Padding(0);
            flowLayoutPanelMenu.Name = "flowLayoutPanelMenu";
            flowLayoutPanelMenu.Size = new Size(200, 281);
            flowLayoutPanelMenu.TabIndex = 5;
            flowLayoutPanelMenu.WrapContents = false;
            // 
            // buttonGeneral
            // 
            buttonGeneral.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonGeneral.FlatAppearance.BorderColor = Color.White;
            buttonGeneral.FlatAppearance.BorderSize = 0;
            buttonGeneral.FlatAppearance.MouseDownBackColor = Color.White;
            buttonGeneral.FlatAppearance.MouseOverBackColor = Color.White;
            buttonGeneral.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonGeneral.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonGeneral.ForeColor = Color.FromArgb(254, 129, 58);
            buttonGeneral.Location = new Point(0, 0);
            buttonGeneral.Margin = new System.Windows.Forms.Padding(0);
            buttonGeneral.MaximumSize = new Size(180, 0);
            buttonGeneral.MinimumSize = new Size(180, 50);
            buttonGeneral.Name = "buttonGeneral";
            buttonGeneral.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            buttonGeneral.Size = new Size(180, 50);
            buttonGeneral.TabIndex = 0;
            buttonGeneral.Text = "General";
            buttonGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonGeneral.UseVisualStyleBackColor = true;
            buttonGeneral.Click += buttonGeneral_Click;
            buttonGeneral.MouseEnter += button_MouseEnter;
            buttonGeneral.MouseLeave += button_MouseLeave;
            // 
            // buttonUnattended
            // 
            buttonUnattended.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonUnattended.FlatAppearance.BorderColor = Color.White;
            buttonUnattended.FlatAppearance.BorderSize = 0;
            buttonUnattended.FlatAppearance.MouseDownBackColor = Color.White;
            buttonUnattended.FlatAppearance.MouseOverBackColor = Color.White;
            buttonUnattended.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonUnattended.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonUnattended.ForeColor = Color.FromArgb(107, 114, 128);
            buttonUnattended.Location = new Point(0, 50);
            buttonUnattended.Margin = new System.Windows.Forms.Padding(0);
            buttonUnattended.MaximumSize = new Size(180, 0);
            buttonUnattended.MinimumSize = new Size(180, 50);
            buttonUnattended.Name = "buttonUnattended";
            buttonUnattended.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            buttonUnattended.Size = new Size(180, 50);
            buttonUnattended.TabIndex = 1;
            buttonUnattended.Text = "Unattended";
            buttonUnattended.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonUnattended.UseVisualStyleBackColor = true;
            buttonUnattended.Click += buttonUnattended_Click;
            buttonUnattended.MouseEnter += button_MouseEnter;
            buttonUnattended.MouseLeave += button_MouseLeave;
            // 
            // buttonUpdate
            // 
            buttonUpdate.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonUpdate.FlatAppearance.BorderColor = Color.White;
            buttonUpdate.FlatAppearance.BorderSize = 0;
            buttonUpdate.FlatAppearance.MouseDownBackColor = Color.White;
            buttonUpdate.FlatAppearance.MouseOverBackColor = Color.White;
            buttonUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonUpdate.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonUpdate.ForeColor = Color.FromArgb(107, 114, 128);
            buttonUpdate.Location = new Point(0, 100);
            buttonUpdate.Margin = new System.Windows.Forms.Padding(0);
            buttonUpdate.MaximumSize = new Size(180, 0);
            buttonUpdate.MinimumSize = new Size(180, 50);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            buttonUpdate.Size = new Size(180, 50);
            buttonUpdate.TabIndex = 2;
            buttonUpdate.Text = "Update";
            buttonUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonUpdate.UseVisualStyleBackColor = true;
            buttonUpdate.Click += buttonUpdate_Click;
            buttonUpdate.MouseEnter += button_MouseEnter;
            buttonUpdate.MouseLeave += button_MouseLeave;
            // 
            // buttonComputerDetails
            // 
            buttonComputerDetails.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonComputerDetails.FlatAppearance.BorderColor = Color.White;
            buttonComputerDetails.FlatAppearance.BorderSize = 0;
            buttonComputerDetails.FlatAppearance.MouseDownBackColor = Color.White;
            buttonComputerDetails.FlatAppearance.MouseOverBackColor = Color.White;
            buttonComputerDetails.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonComputerDetails.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonComputerDetails.ForeColor = Color.FromArgb(107, 114, 128);
            buttonComputerDetails.Location = new Point(0, 150);
            buttonComputerDetails.Margin = new System.Windows.Forms.Padding(0);
            buttonComputerDetails.MaximumSize = new Size(180, 0);
            buttonComputerDetails.MinimumSize = new Size(180, 50);
            buttonComputerDetails.Name = "buttonComputerDetails";
            buttonComputerDetails.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            buttonComputerDetails.Size = new Size(180, 50);
            buttonComputerDetails.TabIndex = 3;
            buttonComputerDetails.Text = "Computer Informations";
            buttonComputerDetails.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonComputerDetails.UseVisualStyleBackColor = true;
            buttonComputerDetails.Click += buttonComputerDetails_Click;
            buttonComputerDetails.MouseEnter += button_MouseEnter;
            buttonComputerDetails.MouseLeave += button_MouseLeave;
            // 
            // buttonCustomization
            // 
            buttonCustomization.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonCustomization.FlatAppearance.BorderColor = Color.White;
            buttonCustomization.FlatAppearance.BorderSize = 0;
            buttonCustomization.FlatAppearance.MouseDownBackColor = Color.White;
            buttonCustomization.FlatAppearance.MouseOverBackColor = Color.White;
            buttonCustomization.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonCustomization.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            buttonCustomization.ForeColor = Color.FromArgb(107, 114, 128);
            buttonCustomization.Location = new Point(0, 200);
            buttonCustomization.Margin = new System.Windows.Forms.Padding(0);
            buttonCustomization.MaximumSize = new Size(180, 0);
            buttonCustomization.MinimumSize = new Size(180, 50);
            buttonCustomization.Name = "buttonCustomization";
            buttonCustomization.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            buttonCustomization.Size = new Size(180, 50);
            buttonCustomization.TabIndex = 4;
            buttonCustomization.Text = "Customization";
            buttonCustomization.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonCustomization.UseVisualStyleBackColor = true;
            buttonCustomization.Click += buttonCustomization_Click;
            buttonCustomization.MouseEnter += button_MouseEnter;
            buttonCustomization.MouseLeave += button_MouseLeave;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = Color.FromArgb(107, 114, 128);
            label1.Dock = System.Windows.Forms.DockStyle.Fill;
            label1.Location = new Point(200, 0);
            label1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 20);
            label1.Name = "label1";
            label1.Size = new Size(3, 261);
            label1.TabIndex = 4;
            // 
            // SettingsControl
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(tableLayoutPanelMain);
            Name = "SettingsControl";
            Size = new Size(888, 281);
            Load += SettingsControl_Load;
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            flowLayoutPanelMenu.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
