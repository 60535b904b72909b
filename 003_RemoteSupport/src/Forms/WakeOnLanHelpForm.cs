/*
 * A modal-style help dialog for Wake-on-LAN that shows one translated text above an OK button. Its
 * title and body are translated once, in the constructor, so they don't change if the language
 * changes while it is open.
 */
using Common.Client;
using Common.Client.Models;
using Common.Client.Windows.Extensions;
using RemoteSupport.Control;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RemoteSupport.Forms
{
    /// <summary>
    /// The Wake-on-LAN help dialog, opened from the unattended access panel.
    /// </summary>
    public class WakeOnLanHelpForm : Form
    {
        private TableLayoutPanel tableLayoutPanel;
        private Label labelHelp;
        private RoundButton buttonOk;

        public WakeOnLanHelpForm()
        {
            InitializeComponent();
            Text = Lang.Translate("V3", "WakeOnLan");
            labelHelp.Text = Lang.Translate("V3", "WakeOnLanHelp");
            buttonOk.BackColor = ArgbColor.MainColor.ToWindowsColor();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Enter closes the dialog too, since buttonOk is the form's AcceptButton.
            Close();
        }

        private void InitializeComponent()
        {
            tableLayoutPanel = new TableLayoutPanel();
            labelHelp = new Label();
            buttonOk = new RoundButton();
            tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            tableLayoutPanel.ColumnCount = 1;
            tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel.Controls.Add(labelHelp, 0, 0);
            tableLayoutPanel.Controls.Add(buttonOk, 0, 1);
            tableLayoutPanel.Dock = DockStyle.Fill;
            tableLayoutPanel.Name = "tableLayoutPanel";
            tableLayoutPanel.Padding = new Padding(20);
            tableLayoutPanel.RowCount = 2;
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // 
            // labelHelp
            // 
            labelHelp.Dock = DockStyle.Fill;
            labelHelp.Font = new Font("Segoe UI", 9.75F);
            labelHelp.Name = "labelHelp";
            // 
            // buttonOk
            // 
            buttonOk.Anchor = AnchorStyles.Right;
            buttonOk.BorderRadius = 10;
            buttonOk.BorderSize = 0;
            buttonOk.Cursor = Cursors.Hand;
            buttonOk.FlatAppearance.BorderSize = 0;
            buttonOk.FlatStyle = FlatStyle.Flat;
            buttonOk.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            buttonOk.ForeColor = Color.White;
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(100, 40);
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = false;
            buttonOk.Click += buttonOk_Click;
            // 
            // WakeOnLanHelpForm
            // 
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            ClientSize = new Size(460, 240);
            Controls.Add(tableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "WakeOnLanHelpForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            tableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
