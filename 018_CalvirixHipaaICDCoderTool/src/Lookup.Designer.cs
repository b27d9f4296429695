namespace Calvirix.Hipaa.ICDCoderTool
{
	partial class Lookup
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Lookup));
			this.txtHelp = new System.Windows.Forms.TextBox();
			this.tc = new System.Windows.Forms.TabControl();
			this.tcpSearch = new System.Windows.Forms.TabPage();
			this.grpKind = new System.Windows.Forms.GroupBox();
			this.radDescription = new System.Windows.Forms.RadioButton();
			this.radCode = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radICD10 = new System.Windows.Forms.RadioButton();
			this.radICD9 = new System.Windows.Forms.RadioButton();
			this.grpCode = new System.Windows.Forms.GroupBox();
			this.radPCS = new System.Windows.Forms.RadioButton();
			this.radCM = new System.Windows.Forms.RadioButton();
			this.lst = new System.Windows.Forms.ListBox();
			this.lblSearch = new System.Windows.Forms.Label();
			this.txtSearchFor = new System.Windows.Forms.TextBox();
			this.btnSearchCodes = new System.Windows.Forms.Button();
			this.tcpInfo = new System.Windows.Forms.TabPage();
			this.tcpHelp = new System.Windows.Forms.TabPage();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnActivateLicenseKey = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnUpdateProcCodes = new System.Windows.Forms.Button();
			this.linkMail = new System.Windows.Forms.LinkLabel();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.linkWWW = new System.Windows.Forms.LinkLabel();
			this.tc.SuspendLayout();
			this.tcpSearch.SuspendLayout();
			this.grpKind.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.grpCode.SuspendLayout();
			this.tcpInfo.SuspendLayout();
			this.tcpHelp.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// txtHelp
			// 
			this.txtHelp.BackColor = System.Drawing.Color.White;
			this.txtHelp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtHelp.Location = new System.Drawing.Point(3, 3);
			this.txtHelp.Multiline = true;
			this.txtHelp.Name = "txtHelp";
			this.txtHelp.ReadOnly = true;
			this.txtHelp.Size = new System.Drawing.Size(610, 330);
			this.txtHelp.TabIndex = 12;
			this.txtHelp.TabStop = false;
			this.txtHelp.Text = resources.GetString("txtHelp.Text");
			// 
			// tc
			// 
			this.tc.Controls.Add(this.tcpSearch);
			this.tc.Controls.Add(this.tcpInfo);
			this.tc.Controls.Add(this.tcpHelp);
			this.tc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tc.Location = new System.Drawing.Point(0, 0);
			this.tc.Name = "tc";
			this.tc.SelectedIndex = 0;
			this.tc.Size = new System.Drawing.Size(624, 362);
			this.tc.TabIndex = 15;
			// 
			// tcpSearch
			// 
			this.tcpSearch.BackColor = System.Drawing.Color.Transparent;
			this.tcpSearch.Controls.Add(this.grpKind);
			this.tcpSearch.Controls.Add(this.groupBox1);
			this.tcpSearch.Controls.Add(this.grpCode);
			this.tcpSearch.Controls.Add(this.lst);
			this.tcpSearch.Controls.Add(this.lblSearch);
			this.tcpSearch.Controls.Add(this.txtSearchFor);
			this.tcpSearch.Controls.Add(this.btnSearchCodes);
			this.tcpSearch.Location = new System.Drawing.Point(4, 22);
			this.tcpSearch.Name = "tcpSearch";
			this.tcpSearch.Padding = new System.Windows.Forms.Padding(3);
			this.tcpSearch.Size = new System.Drawing.Size(616, 336);
			this.tcpSearch.TabIndex = 1;
			this.tcpSearch.Text = "Search Code ";
			// 
			// grpKind
			// 
			this.grpKind.Controls.Add(this.radDescription);
			this.grpKind.Controls.Add(this.radCode);
			this.grpKind.Location = new System.Drawing.Point(228, 6);
			this.grpKind.Name = "grpKind";
			this.grpKind.Size = new System.Drawing.Size(104, 68);
			this.grpKind.TabIndex = 18;
			this.grpKind.TabStop = false;
			this.grpKind.Text = " Search ";
			// 
			// radDescription
			// 
			this.radDescription.AutoSize = true;
			this.radDescription.Location = new System.Drawing.Point(9, 42);
			this.radDescription.Name = "radDescription";
			this.radDescription.Size = new System.Drawing.Size(78, 17);
			this.radDescription.TabIndex = 1;
			this.radDescription.TabStop = true;
			this.radDescription.Text = "Description";
			this.radDescription.UseVisualStyleBackColor = true;
			this.radDescription.CheckedChanged += new System.EventHandler(this.radCode_CheckedChanged);
			// 
			// radCode
			// 
			this.radCode.AutoSize = true;
			this.radCode.Checked = true;
			this.radCode.Location = new System.Drawing.Point(9, 19);
			this.radCode.Name = "radCode";
			this.radCode.Size = new System.Drawing.Size(50, 17);
			this.radCode.TabIndex = 0;
			this.radCode.TabStop = true;
			this.radCode.Text = "Code";
			this.radCode.UseVisualStyleBackColor = true;
			this.radCode.CheckedChanged += new System.EventHandler(this.radCode_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.radICD10);
			this.groupBox1.Controls.Add(this.radICD9);
			this.groupBox1.Location = new System.Drawing.Point(8, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(104, 68);
			this.groupBox1.TabIndex = 17;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " ICD ";
			// 
			// radICD10
			// 
			this.radICD10.AutoSize = true;
			this.radICD10.Location = new System.Drawing.Point(9, 42);
			this.radICD10.Name = "radICD10";
			this.radICD10.Size = new System.Drawing.Size(58, 17);
			this.radICD10.TabIndex = 1;
			this.radICD10.TabStop = true;
			this.radICD10.Text = "ICD-10";
			this.radICD10.UseVisualStyleBackColor = true;
			// 
			// radICD9
			// 
			this.radICD9.AutoSize = true;
			this.radICD9.Checked = true;
			this.radICD9.Location = new System.Drawing.Point(9, 19);
			this.radICD9.Name = "radICD9";
			this.radICD9.Size = new System.Drawing.Size(52, 17);
			this.radICD9.TabIndex = 0;
			this.radICD9.TabStop = true;
			this.radICD9.Text = "ICD-9";
			this.radICD9.UseVisualStyleBackColor = true;
			// 
			// grpCode
			// 
			this.grpCode.Controls.Add(this.radPCS);
			this.grpCode.Controls.Add(this.radCM);
			this.grpCode.Location = new System.Drawing.Point(118, 6);
			this.grpCode.Name = "grpCode";
			this.grpCode.Size = new System.Drawing.Size(104, 68);
			this.grpCode.TabIndex = 16;
			this.grpCode.TabStop = false;
			this.grpCode.Text = " Code ";
			// 
			// radPCS
			// 
			this.radPCS.AutoSize = true;
			this.radPCS.Location = new System.Drawing.Point(9, 42);
			this.radPCS.Name = "radPCS";
			this.radPCS.Size = new System.Drawing.Size(74, 17);
			this.radPCS.TabIndex = 1;
			this.radPCS.TabStop = true;
			this.radPCS.Text = "Procedure";
			this.radPCS.UseVisualStyleBackColor = true;
			// 
			// radCM
			// 
			this.radCM.AutoSize = true;
			this.radCM.Checked = true;
			this.radCM.Location = new System.Drawing.Point(9, 19);
			this.radCM.Name = "radCM";
			this.radCM.Size = new System.Drawing.Size(71, 17);
			this.radCM.TabIndex = 0;
			this.radCM.TabStop = true;
			this.radCM.Text = "Diagnosis";
			this.radCM.UseVisualStyleBackColor = true;
			// 
			// lst
			// 
			this.lst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lst.FormattingEnabled = true;
			this.lst.HorizontalScrollbar = true;
			this.lst.Location = new System.Drawing.Point(8, 80);
			this.lst.Name = "lst";
			this.lst.Size = new System.Drawing.Size(600, 238);
			this.lst.TabIndex = 14;
			// 
			// lblSearch
			// 
			this.lblSearch.AutoSize = true;
			this.lblSearch.ForeColor = System.Drawing.Color.Blue;
			this.lblSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblSearch.Location = new System.Drawing.Point(344, 27);
			this.lblSearch.Name = "lblSearch";
			this.lblSearch.Size = new System.Drawing.Size(44, 13);
			this.lblSearch.TabIndex = 13;
			this.lblSearch.Text = "Search:";
			// 
			// txtSearchFor
			// 
			this.txtSearchFor.Location = new System.Drawing.Point(347, 47);
			this.txtSearchFor.Name = "txtSearchFor";
			this.txtSearchFor.Size = new System.Drawing.Size(150, 20);
			this.txtSearchFor.TabIndex = 11;
			this.txtSearchFor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearchFor_KeyDown);
			// 
			// btnSearchCodes
			// 
			this.btnSearchCodes.Location = new System.Drawing.Point(514, 40);
			this.btnSearchCodes.Name = "btnSearchCodes";
			this.btnSearchCodes.Size = new System.Drawing.Size(85, 33);
			this.btnSearchCodes.TabIndex = 12;
			this.btnSearchCodes.Text = "Search";
			this.btnSearchCodes.UseVisualStyleBackColor = true;
			this.btnSearchCodes.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// tcpInfo
			// 
			this.tcpInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.tcpInfo.Controls.Add(this.txtHelp);
			this.tcpInfo.Location = new System.Drawing.Point(4, 22);
			this.tcpInfo.Name = "tcpInfo";
			this.tcpInfo.Padding = new System.Windows.Forms.Padding(3);
			this.tcpInfo.Size = new System.Drawing.Size(616, 336);
			this.tcpInfo.TabIndex = 0;
			this.tcpInfo.Text = " Help ";
			// 
			// tcpHelp
			// 
			this.tcpHelp.BackColor = System.Drawing.Color.Transparent;
			this.tcpHelp.Controls.Add(this.lblVersion);
			this.tcpHelp.Controls.Add(this.btnActivateLicenseKey);
			this.tcpHelp.Controls.Add(this.pictureBox1);
			this.tcpHelp.Controls.Add(this.btnUpdateProcCodes);
			this.tcpHelp.Controls.Add(this.linkMail);
			this.tcpHelp.Controls.Add(this.label5);
			this.tcpHelp.Controls.Add(this.label3);
			this.tcpHelp.Controls.Add(this.linkWWW);
			this.tcpHelp.Location = new System.Drawing.Point(4, 22);
			this.tcpHelp.Name = "tcpHelp";
			this.tcpHelp.Padding = new System.Windows.Forms.Padding(3);
			this.tcpHelp.Size = new System.Drawing.Size(616, 336);
			this.tcpHelp.TabIndex = 2;
			this.tcpHelp.Text = " About ";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblVersion.Location = new System.Drawing.Point(56, 257);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(113, 16);
			this.lblVersion.TabIndex = 24;
			this.lblVersion.Text = "Version: 1.0.0.0";
			// 
			// btnActivateLicenseKey
			// 
			this.btnActivateLicenseKey.Location = new System.Drawing.Point(244, 173);
			this.btnActivateLicenseKey.Name = "btnActivateLicenseKey";
			this.btnActivateLicenseKey.Size = new System.Drawing.Size(171, 40);
			this.btnActivateLicenseKey.TabIndex = 23;
			this.btnActivateLicenseKey.Text = "Activate License Key ...";
			this.btnActivateLicenseKey.UseVisualStyleBackColor = true;
			this.btnActivateLicenseKey.Visible = false;
			this.btnActivateLicenseKey.Click += new System.EventHandler(this.btnActivateLicenseKey_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Calvirix.Hipaa.ICDCoderTool.Properties.Resources.Coder_Tool_256_256_32;
			this.pictureBox1.Location = new System.Drawing.Point(59, 115);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(128, 128);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 21;
			this.pictureBox1.TabStop = false;
			// 
			// btnUpdateProcCodes
			// 
			this.btnUpdateProcCodes.Location = new System.Drawing.Point(244, 115);
			this.btnUpdateProcCodes.Name = "btnUpdateProcCodes";
			this.btnUpdateProcCodes.Size = new System.Drawing.Size(167, 40);
			this.btnUpdateProcCodes.TabIndex = 20;
			this.btnUpdateProcCodes.Text = "Configure Code Files";
			this.btnUpdateProcCodes.UseVisualStyleBackColor = true;
			this.btnUpdateProcCodes.Click += new System.EventHandler(this.btnConfigCodeFiles_Click);
			// 
			// linkMail
			// 
			this.linkMail.AutoSize = true;
			this.linkMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkMail.Location = new System.Drawing.Point(241, 72);
			this.linkMail.Name = "linkMail";
			this.linkMail.Size = new System.Drawing.Size(148, 13);
			this.linkMail.TabIndex = 18;
			this.linkMail.TabStop = true;
			this.linkMail.Text = "support@vendor.example";
			this.linkMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMail_LinkClicked);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(38, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(188, 13);
			this.label5.TabIndex = 17;
			this.label5.Text = "Questions or suggestions? Email us at:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(38, 34);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(197, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "ICD Coder Tool by Example Vendor, Inc.";
			// 
			// linkWWW
			// 
			this.linkWWW.AutoSize = true;
			this.linkWWW.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkWWW.Location = new System.Drawing.Point(241, 34);
			this.linkWWW.Name = "linkWWW";
			this.linkWWW.Size = new System.Drawing.Size(126, 13);
			this.linkWWW.TabIndex = 15;
			this.linkWWW.TabStop = true;
			this.linkWWW.Text = "www.vendor.example";
			this.linkWWW.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWWW_LinkClicked);
			// 
			// Lookup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(624, 362);
			this.Controls.Add(this.tc);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(640, 400);
			this.Name = "Lookup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ICD-10 and ICD9 Coder Tool";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Lookup_FormClosing);
			this.tc.ResumeLayout(false);
			this.tcpSearch.ResumeLayout(false);
			this.tcpSearch.PerformLayout();
			this.grpKind.ResumeLayout(false);
			this.grpKind.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.grpCode.ResumeLayout(false);
			this.grpCode.PerformLayout();
			this.tcpInfo.ResumeLayout(false);
			this.tcpInfo.PerformLayout();
			this.tcpHelp.ResumeLayout(false);
			this.tcpHelp.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		internal System.Windows.Forms.TextBox txtHelp;
		private System.Windows.Forms.TabControl tc;
		private System.Windows.Forms.TabPage tcpInfo;
		private System.Windows.Forms.TabPage tcpSearch;
		private System.Windows.Forms.ListBox lst;
		internal System.Windows.Forms.Label lblSearch;
		internal System.Windows.Forms.TextBox txtSearchFor;
		internal System.Windows.Forms.Button btnSearchCodes;
		private System.Windows.Forms.TabPage tcpHelp;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.LinkLabel linkWWW;
		private System.Windows.Forms.LinkLabel linkMail;
		private System.Windows.Forms.Label label5;
		internal System.Windows.Forms.GroupBox grpKind;
		internal System.Windows.Forms.RadioButton radDescription;
		internal System.Windows.Forms.RadioButton radCode;
		internal System.Windows.Forms.GroupBox groupBox1;
		internal System.Windows.Forms.RadioButton radICD10;
		internal System.Windows.Forms.RadioButton radICD9;
		internal System.Windows.Forms.GroupBox grpCode;
		internal System.Windows.Forms.RadioButton radPCS;
		internal System.Windows.Forms.RadioButton radCM;
		private System.Windows.Forms.Button btnUpdateProcCodes;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button btnActivateLicenseKey;
		private System.Windows.Forms.Label lblVersion;
	}
}
