namespace RemoteSupport
{
    partial class CustomizationControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelName = new System.Windows.Forms.Label();
            this.labelLogo = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxLogo = new System.Windows.Forms.TextBox();
            this.buttonLogo = new System.Windows.Forms.Button();
            this.labelBuyNowLink = new System.Windows.Forms.Label();
            this.textBoxBuyNowLink = new System.Windows.Forms.TextBox();
            this.buttonTryLink = new System.Windows.Forms.Button();
            this.labelText = new System.Windows.Forms.Label();
            this.textBoxSubtitle = new System.Windows.Forms.TextBox();
            this.buttonGenerate = new RemoteSupport.Control.RoundButton();
            this.buttonResetLogo = new System.Windows.Forms.Button();
            this.labelMode = new System.Windows.Forms.Label();
            this.radioButtonFull = new System.Windows.Forms.RadioButton();
            this.radioButtonLight = new System.Windows.Forms.RadioButton();
            this.textBoxColor = new System.Windows.Forms.TextBox();
            this.labelColor = new System.Windows.Forms.Label();
            this.buttonChooseColor = new System.Windows.Forms.Button();
            this.buttonResetColor = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.61069F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.23664F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.Controls.Add(this.labelName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelLogo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxName, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLogo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonLogo, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelBuyNowLink, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBuyNowLink, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.buttonTryLink, 3, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelText, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxSubtitle, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonGenerate, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.buttonResetLogo, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelMode, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonFull, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonLight, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxColor, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelColor, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonChooseColor, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonResetColor, 4, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(30, 10, 0, 0);
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.62474F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.62473F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.62963F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10.11973F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.16632F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.66853F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.16632F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(685, 281);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelName.Location = new System.Drawing.Point(30, 51);
            this.labelName.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(88, 22);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "Product name";
            this.labelName.UseCompatibleTextRendering = true;
            // 
            // labelLogo
            // 
            this.labelLogo.AutoSize = true;
            this.labelLogo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelLogo.Location = new System.Drawing.Point(30, 15);
            this.labelLogo.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
            this.labelLogo.Name = "labelLogo";
            this.labelLogo.Size = new System.Drawing.Size(35, 22);
            this.labelLogo.TabIndex = 0;
            this.labelLogo.Text = "Logo";
            this.labelLogo.UseCompatibleTextRendering = true;
            // 
            // textBoxName
            // 
            this.textBoxName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxName, 2);
            this.textBoxName.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxName.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxName.Location = new System.Drawing.Point(229, 49);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(260, 25);
            this.textBoxName.TabIndex = 1;
            this.textBoxName.Text = "MelvoVo Remote Support";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // textBoxLogo
            // 
            this.textBoxLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxLogo, 2);
            this.textBoxLogo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxLogo.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxLogo.Location = new System.Drawing.Point(229, 13);
            this.textBoxLogo.Name = "textBoxLogo";
            this.textBoxLogo.ReadOnly = true;
            this.textBoxLogo.Size = new System.Drawing.Size(260, 25);
            this.textBoxLogo.TabIndex = 6;
            this.textBoxLogo.TextChanged += new System.EventHandler(this.textBoxLogo_TextChanged);
            // 
            // buttonLogo
            // 
            this.buttonLogo.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonLogo.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonLogo.FlatAppearance.BorderSize = 0;
            this.buttonLogo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLogo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonLogo.ForeColor = System.Drawing.Color.White;
            this.buttonLogo.Location = new System.Drawing.Point(495, 13);
            this.buttonLogo.MaximumSize = new System.Drawing.Size(200, 25);
            this.buttonLogo.Name = "buttonLogo";
            this.buttonLogo.Size = new System.Drawing.Size(120, 25);
            this.buttonLogo.TabIndex = 7;
            this.buttonLogo.Text = "Browse...";
            this.buttonLogo.UseVisualStyleBackColor = false;
            this.buttonLogo.Click += new System.EventHandler(this.buttonLogo_Click);
            // 
            // labelBuyNowLink
            // 
            this.labelBuyNowLink.AutoSize = true;
            this.labelBuyNowLink.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelBuyNowLink.Location = new System.Drawing.Point(30, 199);
            this.labelBuyNowLink.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
            this.labelBuyNowLink.Name = "labelBuyNowLink";
            this.labelBuyNowLink.Size = new System.Drawing.Size(93, 22);
            this.labelBuyNowLink.TabIndex = 10;
            this.labelBuyNowLink.Text = "\"Buy Now\" link";
            this.labelBuyNowLink.UseCompatibleTextRendering = true;
            this.labelBuyNowLink.Visible = false;
            // 
            // textBoxBuyNowLink
            // 
            this.textBoxBuyNowLink.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxBuyNowLink, 2);
            this.textBoxBuyNowLink.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxBuyNowLink.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxBuyNowLink.Location = new System.Drawing.Point(229, 197);
            this.textBoxBuyNowLink.Name = "textBoxBuyNowLink";
            this.textBoxBuyNowLink.Size = new System.Drawing.Size(260, 25);
            this.textBoxBuyNowLink.TabIndex = 11;
            this.textBoxBuyNowLink.Text = "https://shop.example/pricing/remote-support/";
            this.textBoxBuyNowLink.Visible = false;
            this.textBoxBuyNowLink.TextChanged += new System.EventHandler(this.textBoxBuyNowLink_TextChanged);
            // 
            // buttonTryLink
            // 
            this.buttonTryLink.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonTryLink.BackgroundImage = global::RemoteSupport.Properties.Resources.open;
            this.buttonTryLink.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonTryLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonTryLink.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonTryLink.FlatAppearance.BorderSize = 2;
            this.buttonTryLink.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonTryLink.ForeColor = System.Drawing.Color.White;
            this.buttonTryLink.Location = new System.Drawing.Point(495, 194);
            this.buttonTryLink.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.buttonTryLink.Name = "buttonTryLink";
            this.buttonTryLink.Size = new System.Drawing.Size(31, 31);
            this.buttonTryLink.TabIndex = 12;
            this.buttonTryLink.UseVisualStyleBackColor = false;
            this.buttonTryLink.Visible = false;
            this.buttonTryLink.Click += new System.EventHandler(this.buttonTryLink_Click);
            // 
            // labelText
            // 
            this.labelText.AutoSize = true;
            this.labelText.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelText.Location = new System.Drawing.Point(30, 150);
            this.labelText.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(118, 22);
            this.labelText.TabIndex = 3;
            this.labelText.Text = "Subtitle (optionnal)";
            this.labelText.UseCompatibleTextRendering = true;
            this.labelText.Visible = false;
            // 
            // textBoxSubtitle
            // 
            this.textBoxSubtitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxSubtitle, 4);
            this.textBoxSubtitle.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxSubtitle.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxSubtitle.Location = new System.Drawing.Point(229, 148);
            this.textBoxSubtitle.Multiline = true;
            this.textBoxSubtitle.Name = "textBoxSubtitle";
            this.textBoxSubtitle.Size = new System.Drawing.Size(362, 43);
            this.textBoxSubtitle.TabIndex = 5;
            this.textBoxSubtitle.Visible = false;
            this.textBoxSubtitle.TextChanged += new System.EventHandler(this.textBoxSubtitle_TextChanged);
            this.textBoxSubtitle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSubtitle_KeyDown);
            // 
            // buttonGenerate
            // 
            this.buttonGenerate.AutoSize = true;
            this.buttonGenerate.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonGenerate.BorderRadius = 10;
            this.buttonGenerate.BorderSize = 0;
            this.buttonGenerate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonGenerate.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonGenerate.FlatAppearance.BorderSize = 0;
            this.buttonGenerate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonGenerate.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonGenerate.ForeColor = System.Drawing.Color.White;
            this.buttonGenerate.Location = new System.Drawing.Point(30, 228);
            this.buttonGenerate.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.buttonGenerate.Name = "buttonGenerate";
            this.buttonGenerate.Size = new System.Drawing.Size(138, 49);
            this.buttonGenerate.TabIndex = 13;
            this.buttonGenerate.Text = "Generate Client";
            this.buttonGenerate.UseVisualStyleBackColor = false;
            this.buttonGenerate.Click += new System.EventHandler(this.buttonGenerate_Click);
            // 
            // buttonResetLogo
            // 
            this.buttonResetLogo.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonResetLogo.BackgroundImage = global::RemoteSupport.Properties.Resources.reset;
            this.buttonResetLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonResetLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonResetLogo.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonResetLogo.FlatAppearance.BorderSize = 0;
            this.buttonResetLogo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonResetLogo.ForeColor = System.Drawing.Color.White;
            this.buttonResetLogo.Location = new System.Drawing.Point(621, 13);
            this.buttonResetLogo.Name = "buttonResetLogo";
            this.buttonResetLogo.Size = new System.Drawing.Size(25, 25);
            this.buttonResetLogo.TabIndex = 14;
            this.buttonResetLogo.UseVisualStyleBackColor = false;
            this.buttonResetLogo.Visible = false;
            this.buttonResetLogo.Click += new System.EventHandler(this.buttonResetLogo_Click);
            // 
            // labelMode
            // 
            this.labelMode.AutoSize = true;
            this.labelMode.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelMode.Location = new System.Drawing.Point(30, 123);
            this.labelMode.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
            this.labelMode.Name = "labelMode";
            this.labelMode.Size = new System.Drawing.Size(40, 22);
            this.labelMode.TabIndex = 4;
            this.labelMode.Text = "Mode";
            this.labelMode.UseCompatibleTextRendering = true;
            // 
            // radioButtonFull
            // 
            this.radioButtonFull.AutoSize = true;
            this.radioButtonFull.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radioButtonFull.Location = new System.Drawing.Point(229, 121);
            this.radioButtonFull.Name = "radioButtonFull";
            this.radioButtonFull.Size = new System.Drawing.Size(79, 21);
            this.radioButtonFull.TabIndex = 8;
            this.radioButtonFull.Text = "Full client";
            this.radioButtonFull.UseVisualStyleBackColor = true;
            this.radioButtonFull.CheckedChanged += new System.EventHandler(this.radioButtonFull_CheckedChanged);
            // 
            // radioButtonLight
            // 
            this.radioButtonLight.AutoSize = true;
            this.radioButtonLight.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radioButtonLight.Location = new System.Drawing.Point(360, 121);
            this.radioButtonLight.Name = "radioButtonLight";
            this.radioButtonLight.Size = new System.Drawing.Size(88, 21);
            this.radioButtonLight.TabIndex = 9;
            this.radioButtonLight.Text = "Light client";
            this.radioButtonLight.UseVisualStyleBackColor = true;
            this.radioButtonLight.CheckedChanged += new System.EventHandler(this.radioButtonLight_CheckedChanged);
            // 
            // textBoxColor
            // 
            this.textBoxColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.textBoxColor, 2);
            this.textBoxColor.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.textBoxColor.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBoxColor.Location = new System.Drawing.Point(229, 85);
            this.textBoxColor.Name = "textBoxColor";
            this.textBoxColor.ReadOnly = true;
            this.textBoxColor.Size = new System.Drawing.Size(260, 25);
            this.textBoxColor.TabIndex = 16;
            this.textBoxColor.BackColorChanged += new System.EventHandler(this.textBoxColor_BackColorChanged);
            // 
            // labelColor
            // 
            this.labelColor.AutoSize = true;
            this.labelColor.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelColor.Location = new System.Drawing.Point(30, 87);
            this.labelColor.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
            this.labelColor.Name = "labelColor";
            this.labelColor.Size = new System.Drawing.Size(37, 22);
            this.labelColor.TabIndex = 15;
            this.labelColor.Text = "Color";
            this.labelColor.UseCompatibleTextRendering = true;
            // 
            // buttonChooseColor
            // 
            this.buttonChooseColor.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonChooseColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonChooseColor.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonChooseColor.FlatAppearance.BorderSize = 0;
            this.buttonChooseColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonChooseColor.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonChooseColor.ForeColor = System.Drawing.Color.White;
            this.buttonChooseColor.Location = new System.Drawing.Point(495, 85);
            this.buttonChooseColor.MaximumSize = new System.Drawing.Size(200, 25);
            this.buttonChooseColor.Name = "buttonChooseColor";
            this.buttonChooseColor.Size = new System.Drawing.Size(120, 25);
            this.buttonChooseColor.TabIndex = 17;
            this.buttonChooseColor.Text = "Choose...";
            this.buttonChooseColor.UseVisualStyleBackColor = false;
            this.buttonChooseColor.Click += new System.EventHandler(this.buttonChooseColor_Click);
            // 
            // buttonResetColor
            // 
            this.buttonResetColor.BackColor = System.Drawing.Color.FromArgb(254, 129, 58);
            this.buttonResetColor.BackgroundImage = global::RemoteSupport.Properties.Resources.reset;
            this.buttonResetColor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonResetColor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonResetColor.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonResetColor.FlatAppearance.BorderSize = 0;
            this.buttonResetColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonResetColor.ForeColor = System.Drawing.Color.White;
            this.buttonResetColor.Location = new System.Drawing.Point(621, 85);
            this.buttonResetColor.Name = "buttonResetColor";
            this.buttonResetColor.Size = new System.Drawing.Size(25, 25);
            this.buttonResetColor.TabIndex = 18;
            this.buttonResetColor.UseVisualStyleBackColor = false;
            this.buttonResetColor.Visible = false;
            this.buttonResetColor.Click += new System.EventHandler(this.buttonResetColor_Click);
            // 
            // CustomizationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CustomizationControl";
            this.Size = new System.Drawing.Size(685, 281);
            this.Load += new System.EventHandler(this.CustomizationControl_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelLogo;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.TextBox textBoxSubtitle;
        private System.Windows.Forms.TextBox textBoxLogo;
        private System.Windows.Forms.Button buttonLogo;
        private System.Windows.Forms.RadioButton radioButtonFull;
        private System.Windows.Forms.RadioButton radioButtonLight;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label labelBuyNowLink;
        private System.Windows.Forms.TextBox textBoxBuyNowLink;
        private System.Windows.Forms.Button buttonTryLink;
        private RemoteSupport.Control.RoundButton buttonGenerate;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Button buttonResetLogo;
        private System.Windows.Forms.Label labelColor;
        private System.Windows.Forms.TextBox textBoxColor;
        private System.Windows.Forms.Button buttonChooseColor;
        private System.Windows.Forms.Button buttonResetColor;
        private System.Windows.Forms.ColorDialog colorDialog;
    }
}
