namespace RemoteSupport {
    partial class MainForm {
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
            // The home panel (and the sharer's relay connection in it) is not a child while
            // another panel is shown, so it is disposed here.
            if (disposing && !tableLayoutPanel.Controls.Contains(tableLayoutPanelHome))
            {
                tableLayoutPanelHome.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanelConnectionStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBoxConnectionStatus = new System.Windows.Forms.PictureBox();
            this.labelConnectionStatus = new System.Windows.Forms.Label();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.buttonSettings = new System.Windows.Forms.Button();
            this.flowLayoutPanelSettings = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonBack = new System.Windows.Forms.Button();
            this.labelSettings = new System.Windows.Forms.Label();
            this.tableLayoutPanelHome = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelPartner = new System.Windows.Forms.TableLayoutPanel();
            this.labelPartnerTitle = new System.Windows.Forms.Label();
            this.labelPartnerId = new System.Windows.Forms.Label();
            this.textBoxPartnerId = new System.Windows.Forms.TextBox();
            this.labelPartnerPassword = new System.Windows.Forms.Label();
            this.textBoxPartnerPassword = new System.Windows.Forms.TextBox();
            this.buttonConnect = new RemoteSupport.Control.RoundButton();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLogin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAdministration = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundWorkerGetUserInfo = new System.ComponentModel.BackgroundWorker();
            this.tableLayoutPanel.SuspendLayout();
            this.flowLayoutPanelConnectionStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnectionStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.flowLayoutPanelSettings.SuspendLayout();
            this.tableLayoutPanelHome.SuspendLayout();
            this.tableLayoutPanelPartner.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelConnectionStatus, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.pictureBoxLogo, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonSettings, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelSettings, 0, 1);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(900, 420);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // flowLayoutPanelConnectionStatus
            // 
            this.flowLayoutPanelConnectionStatus.Controls.Add(this.pictureBoxConnectionStatus);
            this.flowLayoutPanelConnectionStatus.Controls.Add(this.labelConnectionStatus);
            this.flowLayoutPanelConnectionStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelConnectionStatus.Margin = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.flowLayoutPanelConnectionStatus.Name = "flowLayoutPanelConnectionStatus";
            this.flowLayoutPanelConnectionStatus.TabIndex = 6;
            // 
            // pictureBoxConnectionStatus
            // 
            this.pictureBoxConnectionStatus.Image = global::RemoteSupport.Properties.Resources.orange_circle;
            this.pictureBoxConnectionStatus.Margin = new System.Windows.Forms.Padding(0, 5, 4, 2);
            this.pictureBoxConnectionStatus.Name = "pictureBoxConnectionStatus";
            this.pictureBoxConnectionStatus.Size = new System.Drawing.Size(15, 12);
            this.pictureBoxConnectionStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxConnectionStatus.TabStop = false;
            // 
            // labelConnectionStatus
            // 
            this.labelConnectionStatus.AutoSize = true;
            this.labelConnectionStatus.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelConnectionStatus.Margin = new System.Windows.Forms.Padding(0, 2, 4, 2);
            this.labelConnectionStatus.Name = "labelConnectionStatus";
            this.labelConnectionStatus.Text = "Connection...";
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxLogo.Image = global::RemoteSupport.Properties.Resources.logo;
            this.pictureBoxLogo.Margin = new System.Windows.Forms.Padding(12, 5, 4, 0);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(405, 41);
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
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
            this.buttonSettings.Margin = new System.Windows.Forms.Padding(4, 8, 0, 14);
            this.buttonSettings.Name = "buttonSettings";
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
            this.flowLayoutPanelSettings.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanelSettings.Name = "flowLayoutPanelSettings";
            this.flowLayoutPanelSettings.TabIndex = 3;
            this.flowLayoutPanelSettings.Visible = false;
            // 
            // buttonBack
            // 
            this.buttonBack.BackgroundImage = global::RemoteSupport.Properties.Resources.chevron_left_orange;
            this.buttonBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonBack.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonBack.FlatAppearance.BorderSize = 0;
            this.buttonBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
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
            this.labelSettings.Margin = new System.Windows.Forms.Padding(0, 0, 4, 2);
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSettings.UseCompatibleTextRendering = true;
            // 
            // tableLayoutPanelHome
            // 
            this.tableLayoutPanelHome.ColumnCount = 2;
            this.tableLayoutPanelHome.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelHome.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelHome.Controls.Add(this.tableLayoutPanelPartner, 1, 0);
            this.tableLayoutPanelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelHome.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelHome.Name = "tableLayoutPanelHome";
            this.tableLayoutPanelHome.RowCount = 1;
            this.tableLayoutPanelHome.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelHome.Visible = false;
            // 
            // tableLayoutPanelPartner
            // 
            this.tableLayoutPanelPartner.ColumnCount = 1;
            this.tableLayoutPanelPartner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelPartner.Controls.Add(this.labelPartnerTitle, 0, 0);
            this.tableLayoutPanelPartner.Controls.Add(this.labelPartnerId, 0, 1);
            this.tableLayoutPanelPartner.Controls.Add(this.textBoxPartnerId, 0, 2);
            this.tableLayoutPanelPartner.Controls.Add(this.labelPartnerPassword, 0, 3);
            this.tableLayoutPanelPartner.Controls.Add(this.textBoxPartnerPassword, 0, 4);
            this.tableLayoutPanelPartner.Controls.Add(this.buttonConnect, 0, 5);
            this.tableLayoutPanelPartner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelPartner.Margin = new System.Windows.Forms.Padding(20, 20, 20, 3);
            this.tableLayoutPanelPartner.Name = "tableLayoutPanelPartner";
            this.tableLayoutPanelPartner.RowCount = 7;
            for (int i = 0; i < 6; i++)
                this.tableLayoutPanelPartner.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanelPartner.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // labelPartnerTitle
            // 
            this.labelPartnerTitle.AutoSize = true;
            this.labelPartnerTitle.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold);
            this.labelPartnerTitle.Margin = new System.Windows.Forms.Padding(0, 0, 0, 12);
            this.labelPartnerTitle.Name = "labelPartnerTitle";
            // 
            // labelPartnerId
            // 
            this.labelPartnerId.AutoSize = true;
            this.labelPartnerId.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelPartnerId.Margin = new System.Windows.Forms.Padding(0);
            this.labelPartnerId.Name = "labelPartnerId";
            // 
            // textBoxPartnerId
            // 
            this.textBoxPartnerId.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.textBoxPartnerId.Margin = new System.Windows.Forms.Padding(0, 2, 0, 10);
            this.textBoxPartnerId.Name = "textBoxPartnerId";
            this.textBoxPartnerId.Size = new System.Drawing.Size(300, 29);
            this.textBoxPartnerId.TabIndex = 10;
            this.textBoxPartnerId.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBoxPartnerId.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            // 
            // labelPartnerPassword
            // 
            this.labelPartnerPassword.AutoSize = true;
            this.labelPartnerPassword.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelPartnerPassword.Margin = new System.Windows.Forms.Padding(0);
            this.labelPartnerPassword.Name = "labelPartnerPassword";
            // 
            // textBoxPartnerPassword
            // 
            this.textBoxPartnerPassword.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.textBoxPartnerPassword.Margin = new System.Windows.Forms.Padding(0, 2, 0, 14);
            this.textBoxPartnerPassword.Name = "textBoxPartnerPassword";
            this.textBoxPartnerPassword.Size = new System.Drawing.Size(300, 29);
            this.textBoxPartnerPassword.TabIndex = 11;
            this.textBoxPartnerPassword.UseSystemPasswordChar = true;
            // 
            // buttonConnect
            // 
            this.buttonConnect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(129)))), ((int)(((byte)(58)))));
            this.buttonConnect.BorderRadius = 10;
            this.buttonConnect.BorderSize = 0;
            this.buttonConnect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonConnect.FlatAppearance.BorderSize = 0;
            this.buttonConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonConnect.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.buttonConnect.ForeColor = System.Drawing.Color.White;
            this.buttonConnect.Margin = new System.Windows.Forms.Padding(0);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(300, 40);
            this.buttonConnect.TabIndex = 12;
            this.buttonConnect.UseVisualStyleBackColor = false;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.BackColor = System.Drawing.Color.White;
            this.contextMenuStrip.DropShadowEnabled = false;
            this.contextMenuStrip.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSettings});
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemLogin,
            this.toolStripMenuItemEdit,
            this.toolStripMenuItemAdministration});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.contextMenuStrip.ShowImageMargin = false;
            // 
            // toolStripMenuItemSettings
            // 
            this.toolStripMenuItemSettings.Image = global::RemoteSupport.Properties.Resources.settings_orange;
            this.toolStripMenuItemSettings.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripMenuItemSettings.Name = "toolStripMenuItemSettings";
            this.toolStripMenuItemSettings.Size = new System.Drawing.Size(146, 26);
            this.toolStripMenuItemSettings.Click += new System.EventHandler(this.toolStripMenuItemSettings_Click);
            // 
            // toolStripMenuItemLogin
            // 
            this.toolStripMenuItemLogin.Name = "toolStripMenuItemLogin";
            this.toolStripMenuItemLogin.Size = new System.Drawing.Size(146, 26);
            this.toolStripMenuItemLogin.Click += new System.EventHandler(this.toolStripMenuItemLogin_Click);
            // 
            // toolStripMenuItemEdit
            // 
            this.toolStripMenuItemEdit.Name = "toolStripMenuItemEdit";
            this.toolStripMenuItemEdit.Size = new System.Drawing.Size(146, 26);
            this.toolStripMenuItemEdit.Click += new System.EventHandler(this.toolStripMenuItemEdit_Click);
            // 
            // toolStripMenuItemAdministration
            // 
            this.toolStripMenuItemAdministration.Name = "toolStripMenuItemAdministration";
            this.toolStripMenuItemAdministration.Size = new System.Drawing.Size(146, 26);
            this.toolStripMenuItemAdministration.Click += new System.EventHandler(this.toolStripMenuItemAdministration_Click);
            // 
            // backgroundWorkerGetUserInfo
            // 
            this.backgroundWorkerGetUserInfo.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerGetUserInfo_DoWork);
            this.backgroundWorkerGetUserInfo.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerGetUserInfo_RunWorkerCompleted);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(900, 420);
            this.Controls.Add(this.tableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosingAsync);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.tableLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanelConnectionStatus.ResumeLayout(false);
            this.flowLayoutPanelConnectionStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConnectionStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.flowLayoutPanelSettings.ResumeLayout(false);
            this.flowLayoutPanelSettings.PerformLayout();
            this.tableLayoutPanelPartner.ResumeLayout(false);
            this.tableLayoutPanelPartner.PerformLayout();
            this.tableLayoutPanelHome.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        internal SharerControl sharerControl;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.Button buttonSettings;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSettings;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Label labelSettings;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelHome;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPartner;
        private System.Windows.Forms.Label labelPartnerTitle;
        private System.Windows.Forms.Label labelPartnerId;
        private System.Windows.Forms.TextBox textBoxPartnerId;
        private System.Windows.Forms.Label labelPartnerPassword;
        private System.Windows.Forms.TextBox textBoxPartnerPassword;
        private RemoteSupport.Control.RoundButton buttonConnect;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelConnectionStatus;
        internal System.Windows.Forms.PictureBox pictureBoxConnectionStatus;
        internal System.Windows.Forms.Label labelConnectionStatus;
        private System.ComponentModel.BackgroundWorker backgroundWorkerGetUserInfo;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSettings;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLogin;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAdministration;
    }
}
