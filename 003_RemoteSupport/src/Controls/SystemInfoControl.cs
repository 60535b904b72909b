/*
 * Shows information about the remote computer as a grouped two-column list and lets the user copy
 * it to the clipboard. DisplayInfo rebuilds the list from a SharerInfo, storing each entry's "Key:
 * Value" text in its ToolTipText, and both copy paths read that text back. Ctrl+C in the list
 * copies the selected entry, while clicking the copy picture copies every group with a header
 * line. After that click, the picture shows a "done" image, and a 2-second timer puts the copy
 * image back. Texts and colors are applied in the Load handler.
 */
using Common.Client;
using Common.Client.Models;
using RemoteSupport.Helpers;
using RemoteSupport.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Common.Client.Windows.Extensions;

namespace RemoteSupport.Controls
{
    public class SystemInfoControl : UserControl
    {
        private IContainer components;

        private TableLayoutPanel mainTableLayoutPanel;

        internal Label SystemInfoLabel;

        private ListView sharerInfoListView;

        private Timer timerClipboard;

        private PictureBox pictureBoxCopy;

        public SystemInfoControl()
        {
            InitializeComponent();
        }

        private void SystemInfoControl_Load(object sender, EventArgs e)
        {
            RefreshTranslation();
            RefreshColors();
        }

        /// <summary>
        /// Columns, groups and items are all cleared first, so each call replaces the earlier
        /// content instead of appending to it.
        /// </summary>
        public void DisplayInfo(SharerInfo sharerInfo)
        {
            sharerInfoListView.Items.Clear();
            sharerInfoListView.Groups.Clear();
            sharerInfoListView.Columns.Clear();
            sharerInfoListView.Columns.Add("Key");
            sharerInfoListView.Columns.Add("Value");
            sharerInfoListView.HeaderStyle = ColumnHeaderStyle.None;
            foreach (SharerInfoSection sharerInfoSection in sharerInfo.sharerInfoSections)
            {
                ListViewGroup group = new ListViewGroup(sharerInfoSection.Name);
                sharerInfoListView.Groups.Add(group);
                foreach (KeyValuePair<string, string> param in sharerInfoSection.SharerInfoSectionParam)
                {
                    // A pair ("OS", "Windows") gives the cells "OS" and "Windows" and the tooltip
                    // "OS: Windows", which is also the line that gets copied.
                    ListViewItem item = new ListViewItem(new string[2] { param.Key, param.Value });
                    item.ToolTipText = param.Key + ": " + param.Value;
                    // The item is added to both the group and the list, because a ListView group
                    // only displays items that are also in the ListView's own Items collection.
                    group.Items.Add(item);
                    sharerInfoListView.Items.Add(item);
                }
            }

            // Resize columns to match content
            sharerInfoListView.Columns[0].Width = -1;
            // The widths are set after all items are added, because a width of -1 is measured from
            // the content present at that moment.
            sharerInfoListView.Columns[1].Width = -1;
        }

        public void RefreshTranslation()
        {
            SystemInfoLabel.Text = Lang.Translate("V1", "RemoteComputerInformation");
        }

        private void RefreshColors()
        {
            if (!ArgbColor.MainColor.Equals(ArgbColor.MelvoVoOrange))
            {
                pictureBoxCopy.BackgroundImage = pictureBoxCopy.BackgroundImage.ApplyColor(ArgbColor.MainColor);
            }
        }

        private void sharerInfoListView_KeyDown(object sender, KeyEventArgs e)
        {
            // MultiSelect is off, so at most one line is copied. With nothing selected the text
            // stays empty and the clipboard is left as it was.
            if (e.Control && e.KeyCode == Keys.C)
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (ListViewItem selectedItem in sharerInfoListView.SelectedItems)
                {
                    stringBuilder.AppendLine(selectedItem.ToolTipText);
                }

                if (stringBuilder.ToString() != string.Empty)
                {
                    Clipboard.SetDataObject(stringBuilder.ToString());
                }
            }
        }

        private void timerClipboard_Tick(object sender, EventArgs e)
        {
            // Stopping the timer here makes each start a single two-second delay, after which the
            // copy image is restored in the main color.
            pictureBoxCopy.BackgroundImage = Resources.copy.ApplyColor(ArgbColor.MainColor);
            HighDpiHelper.AdjustControlImagesDpiScale(pictureBoxCopy);
            timerClipboard.Stop();
        }

        private void pictureBoxCopy_Click(object sender, EventArgs e)
        {
            // Each group gives its header followed by dashes, one "Key: Value" line per item, then
            // a blank line. With no groups the text is empty and the clipboard is not set, but the
            // "done" image still appears.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (ListViewGroup group in sharerInfoListView.Groups)
            {
                stringBuilder.AppendLine(group.Header + "-----------------");
                foreach (ListViewItem item in group.Items)
                {
                    stringBuilder.AppendLine(item.ToolTipText);
                }

                stringBuilder.AppendLine();
            }

            if (stringBuilder.ToString() != string.Empty)
            {
                Clipboard.SetDataObject(stringBuilder.ToString());
            }

            pictureBoxCopy.BackgroundImage = Resources.done.ApplyColor(ArgbColor.MainColor);
            HighDpiHelper.AdjustControlImagesDpiScale(pictureBoxCopy);
            timerClipboard.Start();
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
        /// The copy picture sits in a fixed 30-pixel column next to the title, and the list spans
        /// both columns below it. The timer is created with components, so Dispose also releases
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            SystemInfoLabel = new System.Windows.Forms.Label();
            sharerInfoListView = new System.Windows.Forms.ListView();
            pictureBoxCopy = new System.Windows.Forms.PictureBox();
            timerClipboard = new System.Windows.Forms.Timer(components);
            mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxCopy).BeginInit();
            SuspendLayout();
            mainTableLayoutPanel.BackColor = System.Drawing.Color.White;
            mainTableLayoutPanel.ColumnCount = 2;
            mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30f));
            mainTableLayoutPanel.Controls.Add(SystemInfoLabel, 0, 0);
            mainTableLayoutPanel.Controls.Add(sharerInfoListView, 0, 1);
            mainTableLayoutPanel.Controls.Add(pictureBoxCopy, 1, 0);
            mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            mainTableLayoutPanel.RowCount = 2;
            mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
            mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            mainTableLayoutPanel.Size = new System.Drawing.Size(317, 399);
            mainTableLayoutPanel.TabIndex = 0;
            SystemInfoLabel.AutoSize = true;
            SystemInfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            SystemInfoLabel.Font = new System.Drawing.Font("Segoe UI", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            SystemInfoLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            SystemInfoLabel.Location = new System.Drawing.Point(3, 0);
            SystemInfoLabel.Name = "SystemInfoLabel";
            SystemInfoLabel.Size = new System.Drawing.Size(281, 30);
            SystemInfoLabel.TabIndex = 2;
            SystemInfoLabel.Text = "Remote Computer Information";
            SystemInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            sharerInfoListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mainTableLayoutPanel.SetColumnSpan(sharerInfoListView, 2);
            sharerInfoListView.Dock = System.Windows.Forms.DockStyle.Fill;
            sharerInfoListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            sharerInfoListView.FullRowSelect = true;
            sharerInfoListView.HideSelection = false;
            sharerInfoListView.Location = new System.Drawing.Point(3, 33);
            sharerInfoListView.MultiSelect = false;
            sharerInfoListView.Name = "sharerInfoListView";
            sharerInfoListView.ShowItemToolTips = true;
            sharerInfoListView.Size = new System.Drawing.Size(311, 363);
            sharerInfoListView.TabIndex = 3;
            sharerInfoListView.UseCompatibleStateImageBehavior = false;
            sharerInfoListView.View = System.Windows.Forms.View.Details;
            sharerInfoListView.KeyDown += new System.Windows.Forms.KeyEventHandler(sharerInfoListView_KeyDown);
            pictureBoxCopy.BackgroundImage = Properties.Resources.copy;
            pictureBoxCopy.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBoxCopy.Cursor = Cursors.Hand;
            pictureBoxCopy.Dock = DockStyle.Fill;
            pictureBoxCopy.Location = new Point(290, 3);
            pictureBoxCopy.Name = "pictureBoxCopy";
            pictureBoxCopy.Size = new System.Drawing.Size(24, 24);
            pictureBoxCopy.TabIndex = 4;
            pictureBoxCopy.TabStop = false;
            pictureBoxCopy.Click += new System.EventHandler(pictureBoxCopy_Click);
            timerClipboard.Interval = 2000;
            timerClipboard.Tick += new System.EventHandler(timerClipboard_Tick);
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoScroll = true;
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Controls.Add(mainTableLayoutPanel);
            Name = "SystemInfoControl";
            Size = new System.Drawing.Size(317, 399);
            Load += new System.EventHandler(SystemInfoControl_Load);
            mainTableLayoutPanel.ResumeLayout(false);
            mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxCopy).EndInit();
            ResumeLayout(false);
        }
    }
}
