/*
 * Shows a connections summary: a title, a grid of connection time and session counts for the last
 * 7 and last 30 days, and a button that opens a ReportingForm. The constructor builds the layout,
 * sets the translated texts, recolors the period headers, then starts an async fetch whose results
 * fill the four value cells. Until both reports arrive, the cells show the designer's placeholders
 * "0 min" and "0".
 */
using Common.Client;
using Common.Client.Models;
using Common.Client.Windows.Extensions;
using RemoteSupport.Control;
using RemoteSupport.Forms;
using RemoteSupport.Helpers;
using RemoteSupport.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RemoteSupport.Controls
{
    public class ReportingControl : UserControl, IRefreshTranslatedTexts
    {
        private IContainer components;

        private TableLayoutPanel tableLayoutPanelMain;

        private RoundButton buttonAccessFull;

        private Label labelTitle;

        private TableLayoutPanel tableLayoutPanel1;

        private Label labelTime;

        private Label labelSessions;

        private Label label7days;

        private Label label30days;

        private Label labelTime7;

        private Label labelTime30;

        private Label labelSessions7;

        private Label labelSessions30;

        public ReportingControl()
        {
            InitializeComponent();
            RefreshTranslatedTexts();
            RefreshColors();
            RefreshOverview();
        }

        public void RefreshTranslatedTexts()
        {
            // The title depends on whether the user has a subscription; UserClient.userInfo itself
            // is read without a check, so it must be set before this control is constructed.
            labelTitle.Text = (UserClient.userInfo.Subscription != null) ? Lang.Translate("V3", "SubscriptionConnectionsOverview") : Lang.Translate("V3", "ConnectionsOverview");
            labelTime.Text = Lang.Translate("V3", "ConnectionTime");
            labelSessions.Text = Lang.Translate("V3", "NumberOfSessions");
            label7days.Text = Lang.Translate("V3", "Last7Days");
            label30days.Text = Lang.Translate("V3", "Last30Days");
            buttonAccessFull.Text = Lang.Translate("V3", "AccessFullReport");
        }

        private void RefreshColors()
        {
            // The labels keep the designer's orange unless the main color is something other than
            // MelvoVoOrange.
            if (!ArgbColor.MainColor.Equals(ArgbColor.MelvoVoOrange))
            {
                label7days.ForeColor = ArgbColor.MainColor.ToWindowsColor();
                label30days.ForeColor = ArgbColor.MainColor.ToWindowsColor();
            }
        }

        /// <summary>
        /// Runs from the constructor. The two reports are fetched one after the other, and the
        /// labels are set after both awaits, back on the UI thread; a report that could not be had
        /// leaves them as they are.
        /// </summary>
        internal async void RefreshOverview()
        {
            var sevenDaysSupUp = await UserClient.GetSumUpReport("last7days", null, null);
            var thirtyDaysSupUp = await UserClient.GetSumUpReport("last30days", null, null);
            // Both reports are needed together: if either is null, none of the four cells change,
            // so the 7-day and 30-day columns never mix fresh and placeholder values.
            if (sevenDaysSupUp == null || thirtyDaysSupUp == null)
                return;
            // The minutes are rounded to one decimal before becoming a TimeSpan; for example 90.04
            // becomes 90.0, which the "g" format prints as "1:30:00" in en-US, and 2.5 becomes
            // "0:02:30".
            labelTime7.Text = TimeSpan.FromMinutes(Math.Round(sevenDaysSupUp.TotalMinutes, 1)).ToString("g", System.Globalization.CultureInfo.CurrentCulture);
            labelTime30.Text = TimeSpan.FromMinutes(Math.Round(thirtyDaysSupUp.TotalMinutes, 1)).ToString("g", System.Globalization.CultureInfo.CurrentCulture);
            labelSessions7.Text = sevenDaysSupUp.TotalSessions.ToString();
            labelSessions30.Text = thirtyDaysSupUp.TotalSessions.ToString();
        }

        private void buttonAccessFull_Click(object sender, EventArgs e)
        {
            // Each click opens another non-modeless ReportingForm; earlier ones are not tracked or
            // reused.
            new ReportingForm().Show();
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
        /// The outer table has three rows (10/50/40 %): the title spans row 0, the inner grid spans
        /// row 1, and the button sits top-right in row 2, column 1. In the inner grid, row 0 holds
        /// the period headers in columns 1 and 2, and column 0 holds the row captions.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            labelTitle = new System.Windows.Forms.Label();
            buttonAccessFull = new RoundButton();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            labelTime = new System.Windows.Forms.Label();
            labelSessions = new System.Windows.Forms.Label();
            label7days = new System.Windows.Forms.Label();
            label30days = new System.Windows.Forms.Label();
            labelTime7 = new System.Windows.Forms.Label();
            labelTime30 = new System.Windows.Forms.Label();
            labelSessions7 = new System.Windows.Forms.Label();
            labelSessions30 = new System.Windows.Forms.Label();
            tableLayoutPanelMain.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            tableLayoutPanelMain.ColumnCount = 2;
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30f));
            tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70f));
            tableLayoutPanelMain.Controls.Add(labelTitle, 0, 0);
            tableLayoutPanelMain.Controls.Add(buttonAccessFull, 1, 2);
            tableLayoutPanelMain.Controls.Add(tableLayoutPanel1, 0, 1);
            tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.Padding = new System.Windows.Forms.Padding(30, 10, 40, 0);
            tableLayoutPanelMain.RowCount = 3;
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10f));
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50f));
            tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40f));
            tableLayoutPanelMain.Size = new System.Drawing.Size(685, 281);
            tableLayoutPanelMain.TabIndex = 3;
            labelTitle.AutoSize = true;
            tableLayoutPanelMain.SetColumnSpan(labelTitle, 2);
            labelTitle.Font = new System.Drawing.Font("Segoe UI", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelTitle.Location = new System.Drawing.Point(33, 15);
            labelTitle.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(155, 22);
            labelTitle.TabIndex = 13;
            labelTitle.Text = "Connections overview";
            labelTitle.UseCompatibleTextRendering = true;
            buttonAccessFull.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonAccessFull.AutoSize = true;
            buttonAccessFull.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            buttonAccessFull.BorderRadius = 10;
            buttonAccessFull.BorderSize = 0;
            buttonAccessFull.Cursor = System.Windows.Forms.Cursors.Hand;
            buttonAccessFull.FlatAppearance.BorderSize = 0;
            buttonAccessFull.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            buttonAccessFull.Font = new System.Drawing.Font("Segoe UI", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            buttonAccessFull.ForeColor = System.Drawing.Color.White;
            buttonAccessFull.Location = new System.Drawing.Point(451, 172);
            buttonAccessFull.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            buttonAccessFull.MinimumSize = new System.Drawing.Size(0, 42);
            buttonAccessFull.Name = "buttonAccessFull";
            buttonAccessFull.Size = new System.Drawing.Size(194, 42);
            buttonAccessFull.TabIndex = 12;
            buttonAccessFull.Text = "Access Full Reporting";
            buttonAccessFull.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            buttonAccessFull.UseVisualStyleBackColor = false;
            buttonAccessFull.Click += new System.EventHandler(buttonAccessFull_Click);
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanelMain.SetColumnSpan(tableLayoutPanel1, 2);
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.5f));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.75f));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.75f));
            tableLayoutPanel1.Controls.Add(labelTime, 0, 1);
            tableLayoutPanel1.Controls.Add(labelSessions, 0, 2);
            tableLayoutPanel1.Controls.Add(label7days, 1, 0);
            tableLayoutPanel1.Controls.Add(label30days, 2, 0);
            tableLayoutPanel1.Controls.Add(labelTime7, 1, 1);
            tableLayoutPanel1.Controls.Add(labelTime30, 2, 1);
            tableLayoutPanel1.Controls.Add(labelSessions7, 1, 2);
            tableLayoutPanel1.Controls.Add(labelSessions30, 2, 2);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(30, 40);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 3, 50, 20);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 34.10853f));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 32.55814f));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333f));
            tableLayoutPanel1.Size = new System.Drawing.Size(565, 112);
            tableLayoutPanel1.TabIndex = 14;
            labelTime.AutoSize = true;
            labelTime.Dock = System.Windows.Forms.DockStyle.Fill;
            labelTime.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            labelTime.Location = new System.Drawing.Point(3, 38);
            labelTime.Name = "labelTime";
            labelTime.Size = new System.Drawing.Size(177, 36);
            labelTime.TabIndex = 0;
            labelTime.Text = "Connection time:";
            labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelTime.UseCompatibleTextRendering = true;
            labelSessions.AutoSize = true;
            labelSessions.Dock = System.Windows.Forms.DockStyle.Fill;
            labelSessions.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            labelSessions.Location = new System.Drawing.Point(3, 74);
            labelSessions.Name = "labelSessions";
            labelSessions.Size = new System.Drawing.Size(177, 38);
            labelSessions.TabIndex = 1;
            labelSessions.Text = "Number of sessions:";
            labelSessions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            labelSessions.UseCompatibleTextRendering = true;
            label7days.AutoSize = true;
            label7days.Dock = System.Windows.Forms.DockStyle.Fill;
            label7days.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            label7days.ForeColor = System.Drawing.Color.FromArgb(254, 129, 58);
            label7days.Location = new System.Drawing.Point(186, 0);
            label7days.Name = "label7days";
            label7days.Size = new System.Drawing.Size(184, 38);
            label7days.TabIndex = 2;
            label7days.Text = "in the last 7 days";
            label7days.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label7days.UseCompatibleTextRendering = true;
            label30days.AutoSize = true;
            label30days.Dock = System.Windows.Forms.DockStyle.Fill;
            label30days.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            label30days.ForeColor = System.Drawing.Color.FromArgb(254, 129, 58);
            label30days.Location = new System.Drawing.Point(376, 0);
            label30days.Name = "label30days";
            label30days.Size = new System.Drawing.Size(186, 38);
            label30days.TabIndex = 3;
            label30days.Text = "in the last 30 days";
            label30days.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label30days.UseCompatibleTextRendering = true;
            labelTime7.AutoSize = true;
            labelTime7.Dock = System.Windows.Forms.DockStyle.Fill;
            labelTime7.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            labelTime7.Location = new System.Drawing.Point(186, 38);
            labelTime7.Name = "labelTime7";
            labelTime7.Size = new System.Drawing.Size(184, 36);
            labelTime7.TabIndex = 4;
            labelTime7.Text = "0 min";
            labelTime7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelTime7.UseCompatibleTextRendering = true;
            labelTime30.AutoSize = true;
            labelTime30.Dock = System.Windows.Forms.DockStyle.Fill;
            labelTime30.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            labelTime30.Location = new System.Drawing.Point(376, 38);
            labelTime30.Name = "labelTime30";
            labelTime30.Size = new System.Drawing.Size(186, 36);
            labelTime30.TabIndex = 5;
            labelTime30.Text = "0 min";
            labelTime30.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelTime30.UseCompatibleTextRendering = true;
            labelSessions7.AutoSize = true;
            labelSessions7.Dock = System.Windows.Forms.DockStyle.Fill;
            labelSessions7.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            labelSessions7.Location = new System.Drawing.Point(186, 74);
            labelSessions7.Name = "labelSessions7";
            labelSessions7.Size = new System.Drawing.Size(184, 38);
            labelSessions7.TabIndex = 6;
            labelSessions7.Text = "0";
            labelSessions7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelSessions7.UseCompatibleTextRendering = true;
            labelSessions30.AutoSize = true;
            labelSessions30.Dock = System.Windows.Forms.DockStyle.Fill;
            labelSessions30.Font = new System.Drawing.Font("Segoe UI", 9.75f);
            labelSessions30.Location = new System.Drawing.Point(376, 74);
            labelSessions30.Name = "labelSessions30";
            labelSessions30.Size = new System.Drawing.Size(186, 38);
            labelSessions30.TabIndex = 7;
            labelSessions30.Text = "0";
            labelSessions30.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelSessions30.UseCompatibleTextRendering = true;
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            Controls.Add(tableLayoutPanelMain);
            Name = "ReportingControl";
            Size = new System.Drawing.Size(685, 281);
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
