namespace Calvirix.Hipaa.ICDCoderTool
{
	partial class Config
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
			this.lbl10CM = new System.Windows.Forms.Label();
			this.txt10CM = new System.Windows.Forms.TextBox();
			this.btn10CM = new System.Windows.Forms.Button();
			this.lbl10PCS = new System.Windows.Forms.Label();
			this.txt10PCS = new System.Windows.Forms.TextBox();
			this.btn10PCS = new System.Windows.Forms.Button();
			this.lbl9CM = new System.Windows.Forms.Label();
			this.txt9CM = new System.Windows.Forms.TextBox();
			this.btn9CM = new System.Windows.Forms.Button();
			this.lbl9PCS = new System.Windows.Forms.Label();
			this.txt9PCS = new System.Windows.Forms.TextBox();
			this.btn9PCS = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbl10CM
			// 
			this.lbl10CM.AutoSize = true;
			this.lbl10CM.Location = new System.Drawing.Point(12, 19);
			this.lbl10CM.Name = "lbl10CM";
			this.lbl10CM.Text = "ICD-10 Diagnosis (CM):";
			// 
			// txt10CM
			// 
			this.txt10CM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txt10CM.Location = new System.Drawing.Point(160, 15);
			this.txt10CM.Name = "txt10CM";
			this.txt10CM.Size = new System.Drawing.Size(380, 20);
			this.txt10CM.TabIndex = 0;
			// 
			// btn10CM
			// 
			this.btn10CM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn10CM.Location = new System.Drawing.Point(546, 14);
			this.btn10CM.Name = "btn10CM";
			this.btn10CM.Size = new System.Drawing.Size(30, 22);
			this.btn10CM.TabIndex = 1;
			this.btn10CM.Text = "...";
			this.btn10CM.UseVisualStyleBackColor = true;
			this.btn10CM.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// lbl10PCS
			// 
			this.lbl10PCS.AutoSize = true;
			this.lbl10PCS.Location = new System.Drawing.Point(12, 49);
			this.lbl10PCS.Name = "lbl10PCS";
			this.lbl10PCS.Text = "ICD-10 Procedure (PCS):";
			// 
			// txt10PCS
			// 
			this.txt10PCS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txt10PCS.Location = new System.Drawing.Point(160, 45);
			this.txt10PCS.Name = "txt10PCS";
			this.txt10PCS.Size = new System.Drawing.Size(380, 20);
			this.txt10PCS.TabIndex = 2;
			// 
			// btn10PCS
			// 
			this.btn10PCS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn10PCS.Location = new System.Drawing.Point(546, 44);
			this.btn10PCS.Name = "btn10PCS";
			this.btn10PCS.Size = new System.Drawing.Size(30, 22);
			this.btn10PCS.TabIndex = 3;
			this.btn10PCS.Text = "...";
			this.btn10PCS.UseVisualStyleBackColor = true;
			this.btn10PCS.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// lbl9CM
			// 
			this.lbl9CM.AutoSize = true;
			this.lbl9CM.Location = new System.Drawing.Point(12, 79);
			this.lbl9CM.Name = "lbl9CM";
			this.lbl9CM.Text = "ICD-9 Diagnosis (CM):";
			// 
			// txt9CM
			// 
			this.txt9CM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txt9CM.Location = new System.Drawing.Point(160, 75);
			this.txt9CM.Name = "txt9CM";
			this.txt9CM.Size = new System.Drawing.Size(380, 20);
			this.txt9CM.TabIndex = 4;
			// 
			// btn9CM
			// 
			this.btn9CM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn9CM.Location = new System.Drawing.Point(546, 74);
			this.btn9CM.Name = "btn9CM";
			this.btn9CM.Size = new System.Drawing.Size(30, 22);
			this.btn9CM.TabIndex = 5;
			this.btn9CM.Text = "...";
			this.btn9CM.UseVisualStyleBackColor = true;
			this.btn9CM.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// lbl9PCS
			// 
			this.lbl9PCS.AutoSize = true;
			this.lbl9PCS.Location = new System.Drawing.Point(12, 109);
			this.lbl9PCS.Name = "lbl9PCS";
			this.lbl9PCS.Text = "ICD-9 Procedure:";
			// 
			// txt9PCS
			// 
			this.txt9PCS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txt9PCS.Location = new System.Drawing.Point(160, 105);
			this.txt9PCS.Name = "txt9PCS";
			this.txt9PCS.Size = new System.Drawing.Size(380, 20);
			this.txt9PCS.TabIndex = 6;
			// 
			// btn9PCS
			// 
			this.btn9PCS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn9PCS.Location = new System.Drawing.Point(546, 104);
			this.btn9PCS.Name = "btn9PCS";
			this.btn9PCS.Size = new System.Drawing.Size(30, 22);
			this.btn9PCS.TabIndex = 7;
			this.btn9PCS.Text = "...";
			this.btn9PCS.UseVisualStyleBackColor = true;
			this.btn9PCS.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(420, 140);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 28);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(501, 140);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// Config
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(588, 180);
			this.Controls.Add(this.lbl10CM);
			this.Controls.Add(this.txt10CM);
			this.Controls.Add(this.btn10CM);
			this.Controls.Add(this.lbl10PCS);
			this.Controls.Add(this.txt10PCS);
			this.Controls.Add(this.btn10PCS);
			this.Controls.Add(this.lbl9CM);
			this.Controls.Add(this.txt9CM);
			this.Controls.Add(this.btn9CM);
			this.Controls.Add(this.lbl9PCS);
			this.Controls.Add(this.txt9PCS);
			this.Controls.Add(this.btn9PCS);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Config";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure Code Files";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lbl10CM;
		private System.Windows.Forms.TextBox txt10CM;
		private System.Windows.Forms.Button btn10CM;
		private System.Windows.Forms.Label lbl10PCS;
		private System.Windows.Forms.TextBox txt10PCS;
		private System.Windows.Forms.Button btn10PCS;
		private System.Windows.Forms.Label lbl9CM;
		private System.Windows.Forms.TextBox txt9CM;
		private System.Windows.Forms.Button btn9CM;
		private System.Windows.Forms.Label lbl9PCS;
		private System.Windows.Forms.TextBox txt9PCS;
		private System.Windows.Forms.Button btn9PCS;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
