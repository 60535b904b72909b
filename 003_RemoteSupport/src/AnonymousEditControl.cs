/*
 * Lets a user set a display name: the constructor fills the text box from UserClient.userInfo and
 * applies translated texts and the main color. Enter in the box clicks Save, which writes a
 * non-blank name into the user info, starts ChangeUserInfoAsync and switches the parent MainForm
 * to its home control.
 */
using System;
using System.Windows.Forms;
using CentralizedAPI.Responses;

using Common.Client;
using RemoteSupport.Interfaces;
using Common.Client.Models;
using Common.Client.Windows.Extensions;

namespace RemoteSupport
{
    public class AnonymousEditControl : UserControl, IRefreshTranslatedTexts
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel;
        private Button buttonEdit;
        private Label labelLogInSelection;
        private TextBox textBoxDisplayName;
        private Label labelDisplayName;
        private Control.RoundButton buttonSave;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("AnonymousEditControl");

        public AnonymousEditControl()
        {
            InitializeComponent();

            // With no user info yet the box starts empty.
            if (UserClient.userInfo != null)
            {
                this.textBoxDisplayName.Text = UserClient.userInfo.DisplayName;
            }

            // The button is disabled; hover white matches the white border and pressed colour set
            // in InitializeComponent.
            this.buttonEdit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;

            this.RefreshTranslatedTexts();
            this.RefreshColors();
        }

        public void RefreshTranslatedTexts()
        {
            buttonEdit.Text = Lang.Translate("V3", "Edit");
            labelDisplayName.Text = Lang.Translate("V3", "DisplayName");
            buttonSave.Text = Lang.Translate("V3", "Save");
        }

        private void RefreshColors()
        {
            // Replaces the fixed orange from InitializeComponent with the runtime main color.
            buttonEdit.ForeColor = labelLogInSelection.BackColor = ArgbColor.MainColor.ToWindowsColor();
        }

        private void textBoxDisplayName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Routes Enter through the same blank-name check as a mouse click.
                buttonSave.PerformClick();
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only name does nothing, and the control stays shown.
            if (!string.IsNullOrWhiteSpace(textBoxDisplayName.Text))
            {
                // Without user info yet, the name goes in a new one; the answer becomes the user info.
                ClientUserInfoResponse userInfo = UserClient.userInfo ?? new ClientUserInfoResponse();
                userInfo.DisplayName = textBoxDisplayName.Text;
                UserClient.ChangeUserInfoAsync(userInfo);
                ((MainForm)ParentForm).DisplayHomeControl();
            }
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
        /// Controls sit in rows 0, 1, 2 and 4; row 3 (100 px) and row 5 (8 px) stay empty as
        /// spacing.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.buttonEdit = new Button();
            this.labelLogInSelection = new Label();
            this.textBoxDisplayName = new TextBox();
            this.labelDisplayName = new Label();
            this.buttonSave = new Control.RoundButton();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel.Controls.Add(this.buttonEdit, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.labelLogInSelection, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.textBoxDisplayName, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.labelDisplayName, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.buttonSave, 0, 4);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new Padding(172, 0, 172, 0);
            this.tableLayoutPanel.RowCount = 6;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 42F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 8F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(1015, 265);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // buttonEdit
            // 
            this.buttonEdit.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.buttonEdit, 2);
            this.buttonEdit.Cursor = Cursors.Default;
            this.buttonEdit.Dock = DockStyle.Fill;
            this.buttonEdit.Enabled = false;
            this.buttonEdit.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonEdit.FlatAppearance.BorderSize = 0;
            this.buttonEdit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonEdit.FlatStyle = FlatStyle.Flat;
            this.buttonEdit.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonEdit.ForeColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonEdit.Location = new System.Drawing.Point(172, 0);
            this.buttonEdit.Margin = new Padding(0);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(671, 42);
            this.buttonEdit.TabIndex = 14;
            this.buttonEdit.Text = "Edit";
            // 
            // labelLogInSelection
            // 
            this.labelLogInSelection.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.tableLayoutPanel.SetColumnSpan(this.labelLogInSelection, 2);
            this.labelLogInSelection.Location = new System.Drawing.Point(287, 42);
            this.labelLogInSelection.Margin = new Padding(115, 0, 5, 0);
            this.labelLogInSelection.Name = "labelLogInSelection";
            this.labelLogInSelection.Size = new System.Drawing.Size(440, 3);
            this.labelLogInSelection.TabIndex = 16;
            this.labelLogInSelection.Visible = false;
            // 
            // textBoxDisplayName
            // 
            this.textBoxDisplayName.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxDisplayName.Dock = DockStyle.Left;
            this.textBoxDisplayName.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxDisplayName.Location = new System.Drawing.Point(510, 83);
            this.textBoxDisplayName.Margin = new Padding(3, 6, 3, 3);
            this.textBoxDisplayName.Name = "textBoxDisplayName";
            this.textBoxDisplayName.Size = new System.Drawing.Size(217, 25);
            this.textBoxDisplayName.TabIndex = 24;
            this.textBoxDisplayName.KeyDown += new KeyEventHandler(this.textBoxDisplayName_KeyDown);
            // 
            // labelDisplayName
            // 
            this.labelDisplayName.Dock = DockStyle.Right;
            this.labelDisplayName.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelDisplayName.Location = new System.Drawing.Point(287, 80);
            this.labelDisplayName.Margin = new Padding(3, 3, 3, 0);
            this.labelDisplayName.Name = "labelDisplayName";
            this.labelDisplayName.Size = new System.Drawing.Size(217, 32);
            this.labelDisplayName.TabIndex = 25;
            this.labelDisplayName.Text = "Display Name";
            this.labelDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonSave.BorderRadius = 10;
            this.buttonSave.BorderSize = 0;
            this.tableLayoutPanel.SetColumnSpan(this.buttonSave, 2);
            this.buttonSave.Cursor = Cursors.Hand;
            this.buttonSave.Dock = DockStyle.Fill;
            this.buttonSave.FlatAppearance.BorderSize = 0;
            this.buttonSave.FlatStyle = FlatStyle.Flat;
            this.buttonSave.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonSave.ForeColor = System.Drawing.Color.White;
            this.buttonSave.Location = new System.Drawing.Point(372, 215);
            this.buttonSave.Margin = new Padding(200, 3, 200, 3);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(271, 39);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Text = "Save";
            this.buttonSave.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.buttonSave.UseVisualStyleBackColor = false;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // AnonymousEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new Padding(4);
            this.Name = "AnonymousEditControl";
            this.Size = new System.Drawing.Size(1015, 265);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
