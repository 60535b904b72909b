namespace RemoteSupport {
    partial class LightClientForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightClientForm));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelConnectionStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBoxConnectionStatus = new System.Windows.Forms.PictureBox();
            this.labelConnectionStatus = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.flowLayoutPanelSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonBack = new System.Windows.Forms.Button();
            this.labelSettings = new System.Windows.Forms.Label();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemUnattended = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundWorkerGetUserInfo = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel.SuspendLayout();
            this.flowLayoutPanelConnectionStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnectionStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.flowLayoutPanelSettings.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 90.89648F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.103519F));
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelConnectionStatus, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.pictureBoxLogo, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonSettings, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelSettings, 0, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(464, 350);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // flowLayoutPanelConnectionStatus
            // 
            this.flowLayoutPanelConnectionStatus.Controls.Add(this.pictureBoxConnectionStatus);
            this.flowLayoutPanelConnectionStatus.Controls.Add(this.labelConnectionStatus);
            this.flowLayoutPanelConnectionStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelConnectionStatus.Location = new System.Drawing.Point(12, 327);
            this.flowLayoutPanelConnectionStatus.Margin = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.flowLayoutPanelConnectionStatus.Name = "flowLayoutPanelConnectionStatus";
            this.flowLayoutPanelConnectionStatus.Size = new System.Drawing.Size(409, 23);
            this.flowLayoutPanelConnectionStatus.TabIndex = 6;
            // 
            // pictureBoxConnectionStatus
            // 
            this.pictureBoxConnectionStatus.Image = global::RemoteSupport.Properties.Resources.orange_circle;
            this.pictureBoxConnectionStatus.Location = new System.Drawing.Point(0, 5);
            this.pictureBoxConnectionStatus.Margin = new System.Windows.Forms.Padding(0, 5, 4, 2);
            this.pictureBoxConnectionStatus.Name = "pictureBoxConnectionStatus";
            this.pictureBoxConnectionStatus.Size = new System.Drawing.Size(15, 12);
            this.pictureBoxConnectionStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxConnectionStatus.TabIndex = 0;
            this.pictureBoxConnectionStatus.TabStop = false;
            // 
            // labelConnectionStatus
            // 
            this.labelConnectionStatus.AutoSize = true;
            this.labelConnectionStatus.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelConnectionStatus.Location = new System.Drawing.Point(19, 2);
            this.labelConnectionStatus.Margin = new System.Windows.Forms.Padding(0, 2, 4, 2);
            this.labelConnectionStatus.Name = "labelConnectionStatus";
            this.labelConnectionStatus.Size = new System.Drawing.Size(82, 17);
            this.labelConnectionStatus.TabIndex = 1;
            this.labelConnectionStatus.Text = "Connection...";
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxLogo.Image = global::RemoteSupport.Properties.Resources.logo;
            this.pictureBoxLogo.Location = new System.Drawing.Point(12, 5);
            this.pictureBoxLogo.Margin = new System.Windows.Forms.Padding(12, 5, 4, 0);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(405, 41);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.TabIndex = 1;
            this.pictureBoxLogo.TabStop = false;
            this.pictureBoxLogo.Click += new System.EventHandler(this.pictureBoxLogo_Click);
            // 
            // buttonSettings
            // 
            this.buttonSettings.BackgroundImage = global::RemoteSupport.Properties.Resources.more;
            this.buttonSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonSettings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSettings.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonSettings.FlatAppearance.BorderSize = 0;
            this.buttonSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSettings.Location = new System.Drawing.Point(425, 8);
            this.buttonSettings.Margin = new System.Windows.Forms.Padding(4, 8, 0, 14);
            this.buttonSettings.Name = "buttonSettings";
            this.buttonSettings.Size = new System.Drawing.Size(39, 39);
            this.buttonSettings.TabIndex = 2;
            this.buttonSettings.UseVisualStyleBackColor = true;
            this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
            // 
            // flowLayoutPanelSettings
            // 
            this.tableLayoutPanel.SetColumnSpan(this.flowLayoutPanelSettings, 2);
            this.flowLayoutPanelSettings.Controls.Add(this.buttonBack);
            this.flowLayoutPanelSettings.Controls.Add(this.labelSettings);
            this.flowLayoutPanelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelSettings.Location = new System.Drawing.Point(0, 61);
            this.flowLayoutPanelSettings.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanelSettings.Name = "flowLayoutPanelSettings";
            this.flowLayoutPanelSettings.Size = new System.Drawing.Size(464, 45);
            this.flowLayoutPanelSettings.TabIndex = 3;
            // 
            // buttonBack
            // 
            this.buttonBack.BackgroundImage = global::RemoteSupport.Properties.Resources.chevron_left_orange;
            this.buttonBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonBack.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonBack.Location = new System.Drawing.Point(12, 2);
            this.buttonBack.Margin = new System.Windows.Forms.Padding(12, 2, 0, 2);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(28, 30);
            this.buttonBack.TabIndex = 4;
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // labelSettings
            // 
            this.labelSettings.AutoSize = true;
            this.labelSettings.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(129)))), ((int)(((byte)(58)))));
            this.labelSettings.Location = new System.Drawing.Point(40, 0);
            this.labelSettings.Margin = new System.Windows.Forms.Padding(0, 0, 4, 2);
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.Size = new System.Drawing.Size(98, 31);
            this.labelSettings.TabIndex = 5;
            this.labelSettings.Text = "SETTINGS";
            this.labelSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSettings.UseCompatibleTextRendering = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.BackColor = System.Drawing.Color.White;
            this.contextMenuStrip.DropShadowEnabled = false;
            this.contextMenuStrip.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSettings,
            this.toolStripMenuItemUnattended});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStrip.ShowImageMargin = false;
            this.contextMenuStrip.Size = new System.Drawing.Size(147, 56);
            // 
            // toolStripMenuItemSettings
            // 
            this.toolStripMenuItemSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(129)))), ((int)(((byte)(58)))));
            this.toolStripMenuItemSettings.Image = global::RemoteSupport.Properties.Resources.settings_orange;
            this.toolStripMenuItemSettings.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMenuItemSettings.Name = "toolStripMenuItemSettings";
            this.toolStripMenuItemSettings.Size = new System.Drawing.Size(146, 26);
            this.toolStripMenuItemSettings.Text = "Settings";
            this.toolStripMenuItemSettings.Click += new System.EventHandler(this.toolStripMenuItemSettings_Click);
            // 
            // toolStripMenuItemUnattended
            // 
            this.toolStripMenuItemUnattended.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(129)))), ((int)(((byte)(58)))));
            this.toolStripMenuItemUnattended.Name = "toolStripMenuItemUnattended";
            this.toolStripMenuItemUnattended.Size = new System.Drawing.Size(146, 26);
            this.toolStripMenuItemUnattended.Text = "Unattended";
            this.toolStripMenuItemUnattended.Click += new System.EventHandler(this.toolStripMenuItemUnattended_Click);
            // 
            // backgroundWorkerGetUserInfo
            // 
            this.backgroundWorkerGetUserInfo.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerGetUserInfo_DoWork);
            this.backgroundWorkerGetUserInfo.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerGetUserInfo_RunWorkerCompleted);
            // 
            // LightClientForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(464, 350);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "LightClientForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MelvoVo Remote Support";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LightClientForm_FormClosingAsync);
            this.Load += new System.EventHandler(this.LightClientForm_Load);
            this.Shown += new System.EventHandler(this.LightClientForm_Shown);
            this.tableLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanelConnectionStatus.ResumeLayout(false);
            this.flowLayoutPanelConnectionStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnectionStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.flowLayoutPanelSettings.ResumeLayout(false);
            this.flowLayoutPanelSettings.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private RemoteSupport.GeneralSettingsControl settingsControl;
        internal SharerControl sharerControl;
        private RemoteSupport.UnattendedControl unattendedControl;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSettings;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Label labelSettings;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelConnectionStatus;
        internal System.Windows.Forms.PictureBox pictureBoxConnectionStatus;
        internal System.Windows.Forms.Label labelConnectionStatus;
        private System.ComponentModel.BackgroundWorker backgroundWorkerGetUserInfo;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSettings;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUnattended;
    }
}
