namespace RemoteSupport
{
    partial class UnattendedControl
    {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonPassword = new System.Windows.Forms.Button();
            this.pictureBoxUnattendedStatus = new System.Windows.Forms.PictureBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelDescr = new System.Windows.Forms.Label();
            this.buttonEnable = new RemoteSupport.Control.RoundButton();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxWakeOnLanEnabled = new System.Windows.Forms.CheckBox();
            this.pictureBoxWolInfo = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnattendedStatus)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWolInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 3;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 4F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26F));
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 2, 1);
            this.tableLayoutPanelMain.Controls.Add(this.pictureBoxUnattendedStatus, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.labelPassword, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.labelDescr, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.buttonEnable, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel2, 0, 3);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.Padding = new System.Windows.Forms.Padding(35, 10, 0, 0);
            this.tableLayoutPanelMain.RowCount = 4;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 53F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(685, 281);
            this.tableLayoutPanelMain.TabIndex = 2;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel1.Controls.Add(this.textBoxPassword);
            this.flowLayoutPanel1.Controls.Add(this.buttonPassword);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(234, 55);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4, 2, 4, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(188, 24);
            this.flowLayoutPanel1.TabIndex = 11;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxPassword.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxPassword.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxPassword.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxPassword.Location = new System.Drawing.Point(5, 2);
            this.textBoxPassword.Margin = new System.Windows.Forms.Padding(5, 2, 0, 0);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(155, 18);
            this.textBoxPassword.TabIndex = 8;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
            // 
            // buttonPassword
            // 
            this.buttonPassword.BackgroundImage = global::RemoteSupport.Properties.Resources.visibility;
            this.buttonPassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonPassword.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonPassword.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonPassword.FlatAppearance.BorderSize = 0;
            this.buttonPassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(129)))), ((int)(((byte)(58)))));
            this.buttonPassword.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPassword.Location = new System.Drawing.Point(160, 0);
            this.buttonPassword.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPassword.Name = "buttonPassword";
            this.buttonPassword.Size = new System.Drawing.Size(22, 22);
            this.buttonPassword.TabIndex = 9;
            this.buttonPassword.TabStop = false;
            this.buttonPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonPassword.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonPassword.UseVisualStyleBackColor = true;
            this.buttonPassword.Click += new System.EventHandler(this.buttonPassword_Click);
            // 
            // pictureBoxUnattendedStatus
            // 
            this.pictureBoxUnattendedStatus.Image = global::RemoteSupport.Properties.Resources.red_circle;
            this.pictureBoxUnattendedStatus.Location = new System.Drawing.Point(38, 15);
            this.pictureBoxUnattendedStatus.Margin = new System.Windows.Forms.Padding(3, 5, 4, 2);
            this.pictureBoxUnattendedStatus.Name = "pictureBoxUnattendedStatus";
            this.pictureBoxUnattendedStatus.Size = new System.Drawing.Size(14, 21);
            this.pictureBoxUnattendedStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxUnattendedStatus.TabIndex = 12;
            this.pictureBoxUnattendedStatus.TabStop = false;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelPassword, 2);
            this.labelPassword.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelPassword.Location = new System.Drawing.Point(35, 58);
            this.labelPassword.Margin = new System.Windows.Forms.Padding(0, 5, 4, 0);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(61, 22);
            this.labelPassword.TabIndex = 10;
            this.labelPassword.Text = "Password";
            this.labelPassword.UseCompatibleTextRendering = true;
            // 
            // labelDescr
            // 
            this.labelDescr.AutoSize = true;
            this.tableLayoutPanelMain.SetColumnSpan(this.labelDescr, 2);
            this.labelDescr.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelDescr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelDescr.Location = new System.Drawing.Point(61, 15);
            this.labelDescr.Margin = new System.Windows.Forms.Padding(0, 5, 4, 0);
            this.labelDescr.Name = "labelDescr";
            this.labelDescr.Size = new System.Drawing.Size(343, 22);
            this.labelDescr.TabIndex = 6;
            this.labelDescr.Text = "Your computer will be accessible at anytime once started.";
            this.labelDescr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelDescr.UseCompatibleTextRendering = true;
            // 
            // buttonEnable
            // 
            this.buttonEnable.AutoSize = true;
            this.buttonEnable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(129)))), ((int)(((byte)(58)))));
            this.buttonEnable.BorderRadius = 10;
            this.buttonEnable.BorderSize = 0;
            this.tableLayoutPanelMain.SetColumnSpan(this.buttonEnable, 3);
            this.buttonEnable.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonEnable.FlatAppearance.BorderSize = 0;
            this.buttonEnable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonEnable.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonEnable.ForeColor = System.Drawing.Color.White;
            this.buttonEnable.Location = new System.Drawing.Point(36, 99);
            this.buttonEnable.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.buttonEnable.MinimumSize = new System.Drawing.Size(0, 42);
            this.buttonEnable.Name = "buttonEnable";
            this.buttonEnable.Size = new System.Drawing.Size(248, 42);
            this.buttonEnable.TabIndex = 7;
            this.buttonEnable.Text = "Enable unattended access";
            this.buttonEnable.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonEnable.UseVisualStyleBackColor = false;
            this.buttonEnable.Click += new System.EventHandler(this.buttonEnable_Click);
            // 
            // flowLayoutPanel2
            // 
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanel2, 3);
            this.flowLayoutPanel2.Controls.Add(this.checkBoxWakeOnLanEnabled);
            this.flowLayoutPanel2.Controls.Add(this.pictureBoxWolInfo);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(35, 152);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(650, 129);
            this.flowLayoutPanel2.TabIndex = 15;
            // 
            // checkBoxWakeOnLanEnabled
            // 
            this.checkBoxWakeOnLanEnabled.AutoSize = true;
            this.checkBoxWakeOnLanEnabled.Checked = true;
            this.checkBoxWakeOnLanEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxWakeOnLanEnabled.Enabled = false;
            this.checkBoxWakeOnLanEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBoxWakeOnLanEnabled.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.checkBoxWakeOnLanEnabled.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxWakeOnLanEnabled.Location = new System.Drawing.Point(3, 3);
            this.checkBoxWakeOnLanEnabled.Name = "checkBoxWakeOnLanEnabled";
            this.checkBoxWakeOnLanEnabled.Size = new System.Drawing.Size(144, 21);
            this.checkBoxWakeOnLanEnabled.TabIndex = 13;
            this.checkBoxWakeOnLanEnabled.Text = "Enable Wake on Lan";
            this.checkBoxWakeOnLanEnabled.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.checkBoxWakeOnLanEnabled.UseVisualStyleBackColor = true;
            this.checkBoxWakeOnLanEnabled.CheckedChanged += new System.EventHandler(this.checkBoxWakeOnLanEnabled_CheckedChanged);
            // 
            // pictureBoxWolInfo
            // 
            this.pictureBoxWolInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxWolInfo.Image = global::RemoteSupport.Properties.Resources.systeminfo_orange;
            this.pictureBoxWolInfo.Location = new System.Drawing.Point(153, 1);
            this.pictureBoxWolInfo.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.pictureBoxWolInfo.Name = "pictureBoxWolInfo";
            this.pictureBoxWolInfo.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxWolInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxWolInfo.TabIndex = 15;
            this.pictureBoxWolInfo.TabStop = false;
            this.pictureBoxWolInfo.Click += new System.EventHandler(this.pictureBoxWolInfo_Click);
            // 
            // UnattendedControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UnattendedControl";
            this.Size = new System.Drawing.Size(685, 281);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnattendedStatus)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWolInfo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Label labelPassword;
        private RemoteSupport.Control.RoundButton buttonEnable;
        private System.Windows.Forms.Label labelDescr;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonPassword;
        private System.Windows.Forms.PictureBox pictureBoxUnattendedStatus;
        private System.Windows.Forms.CheckBox checkBoxWakeOnLanEnabled;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox pictureBoxWolInfo;
    }
}
