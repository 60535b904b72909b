namespace RemoteSupport
{
    partial class RegisterControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelUsername = new System.Windows.Forms.Label();
            this.buttonLogIn = new System.Windows.Forms.Button();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.labelRegisterSelection = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.labelSubscriptionKey = new System.Windows.Forms.Label();
            this.textBoxSubscriptionKey = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.flowLayoutPanelPassword = new System.Windows.Forms.FlowLayoutPanel();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonPassword = new System.Windows.Forms.Button();
            this.checkBoxSubKey = new System.Windows.Forms.CheckBox();
            this.textBoxDisplayName = new System.Windows.Forms.TextBox();
            this.labelDisplayName = new System.Windows.Forms.Label();
            this.buttonOk = new RemoteSupport.Control.RoundButton();
            this.labelLogInSelection = new System.Windows.Forms.Label();
            this.flowLayoutPanelFooter = new System.Windows.Forms.FlowLayoutPanel();
            this.labelAlreadyHaveAnAccount = new System.Windows.Forms.Label();
            this.labelLogin = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.flowLayoutPanelPassword.SuspendLayout();
            this.flowLayoutPanelFooter.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel.Controls.Add(this.labelUsername, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.buttonLogIn, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonRegister, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.labelRegisterSelection, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.textBoxUserName, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.labelSubscriptionKey, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.textBoxSubscriptionKey, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.labelPassword, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelPassword, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.checkBoxSubKey, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.textBoxDisplayName, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.labelDisplayName, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.buttonOk, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.labelLogInSelection, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelFooter, 0, 8);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(172, 0, 172, 0);
            this.tableLayoutPanel.RowCount = 9;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 42F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 45F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(1015, 265);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // labelUsername
            // 
            this.labelUsername.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelUsername.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.labelUsername.Location = new System.Drawing.Point(287, 50);
            this.labelUsername.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(217, 27);
            this.labelUsername.TabIndex = 21;
            this.labelUsername.Text = "Email";
            this.labelUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonLogIn
            // 
            this.buttonLogIn.AutoSize = true;
            this.buttonLogIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonLogIn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonLogIn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonLogIn.FlatAppearance.BorderSize = 0;
            this.buttonLogIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonLogIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonLogIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLogIn.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonLogIn.ForeColor = System.Drawing.Color.FromArgb(122, 122, 122);
            this.buttonLogIn.Location = new System.Drawing.Point(287, 0);
            this.buttonLogIn.Margin = new System.Windows.Forms.Padding(115, 0, 5, 0);
            this.buttonLogIn.Name = "buttonLogIn";
            this.buttonLogIn.Size = new System.Drawing.Size(215, 42);
            this.buttonLogIn.TabIndex = 14;
            this.buttonLogIn.Text = "Login";
            this.buttonLogIn.Click += new System.EventHandler(this.buttonLogIn_Click);
            this.buttonLogIn.MouseEnter += new System.EventHandler(this.buttonLogIn_MouseEnter);
            this.buttonLogIn.MouseLeave += new System.EventHandler(this.buttonLogIn_MouseLeave);
            // 
            // buttonRegister
            // 
            this.buttonRegister.AutoSize = true;
            this.buttonRegister.BackColor = System.Drawing.Color.White;
            this.buttonRegister.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonRegister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonRegister.Enabled = false;
            this.buttonRegister.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonRegister.FlatAppearance.BorderSize = 0;
            this.buttonRegister.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonRegister.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonRegister.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRegister.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRegister.ForeColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonRegister.Location = new System.Drawing.Point(512, 0);
            this.buttonRegister.Margin = new System.Windows.Forms.Padding(5, 0, 115, 0);
            this.buttonRegister.Name = "buttonRegister";
            this.buttonRegister.Size = new System.Drawing.Size(216, 42);
            this.buttonRegister.TabIndex = 15;
            this.buttonRegister.Text = "Register";
            this.buttonRegister.UseVisualStyleBackColor = false;
            // 
            // labelRegisterSelection
            // 
            this.labelRegisterSelection.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.labelRegisterSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelRegisterSelection.Location = new System.Drawing.Point(510, 42);
            this.labelRegisterSelection.Margin = new System.Windows.Forms.Padding(3, 0, 115, 0);
            this.labelRegisterSelection.Name = "labelRegisterSelection";
            this.labelRegisterSelection.Size = new System.Drawing.Size(218, 3);
            this.labelRegisterSelection.TabIndex = 17;
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxUserName.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxUserName.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxUserName.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxUserName.Location = new System.Drawing.Point(510, 50);
            this.textBoxUserName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(217, 25);
            this.textBoxUserName.TabIndex = 0;
            this.textBoxUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxUserName_KeyDown);
            // 
            // labelSubscriptionKey
            // 
            this.labelSubscriptionKey.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelSubscriptionKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelSubscriptionKey.Location = new System.Drawing.Point(287, 170);
            this.labelSubscriptionKey.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelSubscriptionKey.Name = "labelSubscriptionKey";
            this.labelSubscriptionKey.Size = new System.Drawing.Size(217, 27);
            this.labelSubscriptionKey.TabIndex = 23;
            this.labelSubscriptionKey.Text = "Subscription key";
            this.labelSubscriptionKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelSubscriptionKey.Visible = false;
            // 
            // textBoxSubscriptionKey
            // 
            this.textBoxSubscriptionKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSubscriptionKey.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxSubscriptionKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxSubscriptionKey.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxSubscriptionKey.Location = new System.Drawing.Point(510, 170);
            this.textBoxSubscriptionKey.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.textBoxSubscriptionKey.Name = "textBoxSubscriptionKey";
            this.textBoxSubscriptionKey.Size = new System.Drawing.Size(217, 25);
            this.textBoxSubscriptionKey.TabIndex = 3;
            this.textBoxSubscriptionKey.Visible = false;
            this.textBoxSubscriptionKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxUserName_KeyDown);
            // 
            // labelPassword
            // 
            this.labelPassword.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelPassword.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelPassword.Location = new System.Drawing.Point(287, 80);
            this.labelPassword.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(217, 27);
            this.labelPassword.TabIndex = 22;
            this.labelPassword.Text = "Password";
            this.labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flowLayoutPanelPassword
            // 
            this.flowLayoutPanelPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanelPassword.Controls.Add(this.textBoxPassword);
            this.flowLayoutPanelPassword.Controls.Add(this.buttonPassword);
            this.flowLayoutPanelPassword.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanelPassword.Location = new System.Drawing.Point(510, 80);
            this.flowLayoutPanelPassword.Name = "flowLayoutPanelPassword";
            this.flowLayoutPanelPassword.Size = new System.Drawing.Size(217, 24);
            this.flowLayoutPanelPassword.TabIndex = 1;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxPassword.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxPassword.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxPassword.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxPassword.Location = new System.Drawing.Point(1, 1);
            this.textBoxPassword.Margin = new System.Windows.Forms.Padding(1);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(187, 18);
            this.textBoxPassword.TabIndex = 0;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxUserName_KeyDown);
            // 
            // buttonPassword
            // 
            this.buttonPassword.BackgroundImage = global::RemoteSupport.Properties.Resources.visibility;
            this.buttonPassword.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonPassword.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonPassword.FlatAppearance.BorderSize = 0;
            this.buttonPassword.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.buttonPassword.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.buttonPassword.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPassword.ForeColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonPassword.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonPassword.Location = new System.Drawing.Point(189, 0);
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
            // checkBoxSubKey
            // 
            this.checkBoxSubKey.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.checkBoxSubKey.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.checkBoxSubKey, 2);
            this.checkBoxSubKey.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.checkBoxSubKey.Location = new System.Drawing.Point(422, 142);
            this.checkBoxSubKey.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.checkBoxSubKey.Name = "checkBoxSubKey";
            this.checkBoxSubKey.Size = new System.Drawing.Size(170, 21);
            this.checkBoxSubKey.TabIndex = 2;
            this.checkBoxSubKey.Text = "I have a subscription key";
            this.checkBoxSubKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxSubKey.UseVisualStyleBackColor = true;
            this.checkBoxSubKey.CheckedChanged += new System.EventHandler(this.checkBoxSubKey_CheckedChanged);
            // 
            // textBoxDisplayName
            // 
            this.textBoxDisplayName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDisplayName.Dock = System.Windows.Forms.DockStyle.Left;
            this.textBoxDisplayName.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxDisplayName.Location = new System.Drawing.Point(510, 110);
            this.textBoxDisplayName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.textBoxDisplayName.Name = "textBoxDisplayName";
            this.textBoxDisplayName.Size = new System.Drawing.Size(217, 25);
            this.textBoxDisplayName.TabIndex = 24;
            // 
            // labelDisplayName
            // 
            this.labelDisplayName.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelDisplayName.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelDisplayName.Location = new System.Drawing.Point(287, 110);
            this.labelDisplayName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.labelDisplayName.Name = "labelDisplayName";
            this.labelDisplayName.Size = new System.Drawing.Size(217, 27);
            this.labelDisplayName.TabIndex = 25;
            this.labelDisplayName.Text = "Display Name";
            this.labelDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonOk
            // 
            this.buttonOk.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonOk.BorderRadius = 10;
            this.buttonOk.BorderSize = 0;
            this.tableLayoutPanel.SetColumnSpan(this.buttonOk, 2);
            this.buttonOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonOk.FlatAppearance.BorderSize = 0;
            this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOk.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOk.ForeColor = System.Drawing.Color.White;
            this.buttonOk.Location = new System.Drawing.Point(372, 200);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(200, 3, 200, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(271, 39);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "Register";
            this.buttonOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // labelLogInSelection
            // 
            this.labelLogInSelection.BackColor = System.Drawing.Color.FromArgb(122, 122, 122);
            this.labelLogInSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelLogInSelection.Location = new System.Drawing.Point(287, 42);
            this.labelLogInSelection.Margin = new System.Windows.Forms.Padding(115, 0, 3, 0);
            this.labelLogInSelection.Name = "labelLogInSelection";
            this.labelLogInSelection.Size = new System.Drawing.Size(217, 3);
            this.labelLogInSelection.TabIndex = 26;
            this.labelLogInSelection.Visible = false;
            // 
            // flowLayoutPanelFooter
            // 
            this.flowLayoutPanelFooter.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.flowLayoutPanelFooter.AutoSize = true;
            this.tableLayoutPanel.SetColumnSpan(this.flowLayoutPanelFooter, 2);
            this.flowLayoutPanelFooter.Controls.Add(this.labelAlreadyHaveAnAccount);
            this.flowLayoutPanelFooter.Controls.Add(this.labelLogin);
            this.flowLayoutPanelFooter.Location = new System.Drawing.Point(419, 242);
            this.flowLayoutPanelFooter.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanelFooter.Name = "flowLayoutPanelFooter";
            this.flowLayoutPanelFooter.Size = new System.Drawing.Size(177, 15);
            this.flowLayoutPanelFooter.TabIndex = 27;
            // 
            // labelAlreadyHaveAnAccount
            // 
            this.labelAlreadyHaveAnAccount.AutoSize = true;
            this.labelAlreadyHaveAnAccount.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAlreadyHaveAnAccount.Location = new System.Drawing.Point(1, 1);
            this.labelAlreadyHaveAnAccount.Margin = new System.Windows.Forms.Padding(1);
            this.labelAlreadyHaveAnAccount.Name = "labelAlreadyHaveAnAccount";
            this.labelAlreadyHaveAnAccount.Size = new System.Drawing.Size(137, 13);
            this.labelAlreadyHaveAnAccount.TabIndex = 0;
            this.labelAlreadyHaveAnAccount.Text = "Already have an account?";
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.labelLogin.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLogin.Location = new System.Drawing.Point(140, 1);
            this.labelLogin.Margin = new System.Windows.Forms.Padding(1);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new System.Drawing.Size(36, 13);
            this.labelLogin.TabIndex = 1;
            this.labelLogin.Text = "Login";
            this.labelLogin.Click += new System.EventHandler(this.labelLogin_Click);
            this.labelLogin.MouseEnter += new System.EventHandler(this.labelLogin_MouseEnter);
            this.labelLogin.MouseLeave += new System.EventHandler(this.labelLogin_MouseLeave);
            // 
            // RegisterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "RegisterControl";
            this.Size = new System.Drawing.Size(1015, 265);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.flowLayoutPanelPassword.ResumeLayout(false);
            this.flowLayoutPanelPassword.PerformLayout();
            this.flowLayoutPanelFooter.ResumeLayout(false);
            this.flowLayoutPanelFooter.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Button buttonLogIn;
        private System.Windows.Forms.Button buttonRegister;
        private System.Windows.Forms.Label labelRegisterSelection;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonPassword;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxSubscriptionKey;
        private System.Windows.Forms.CheckBox checkBoxSubKey;
        private System.Windows.Forms.Label labelSubscriptionKey;
        private System.Windows.Forms.Label labelAlreadyHaveAnAccount;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.TextBox textBoxDisplayName;
        private System.Windows.Forms.Label labelDisplayName;
        private RemoteSupport.Control.RoundButton buttonOk;
        private System.Windows.Forms.Label labelLogInSelection;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFooter;
    }
}
