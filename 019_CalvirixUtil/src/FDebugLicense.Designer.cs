using Calvirix.Util.License3;
using System;
using System.Windows.Forms;
namespace Calvirix.Util
{
	public partial class FDebugLicense : Form
	{
		private System.ComponentModel.IContainer components = null;
		private TextBox txtHardwareID;
		private Button btn2;
		private ListBox lstMsg;
		private Button btn1;
		private Button btnExit;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.txtHardwareID = new TextBox();
			this.btn2 = new Button();
			this.lstMsg = new ListBox();
			this.btn1 = new Button();
			this.btnExit = new Button();
			base.SuspendLayout();
			this.txtHardwareID.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.txtHardwareID.BackColor = System.Drawing.Color.Linen;
			this.txtHardwareID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.txtHardwareID.Location = new System.Drawing.Point(12, 70);
			this.txtHardwareID.Name = "txtHardwareID";
			this.txtHardwareID.Size = new System.Drawing.Size(545, 20);
			this.txtHardwareID.TabIndex = 7;
			this.btn2.Location = new System.Drawing.Point(210, 12);
			this.btn2.Name = "btn2";
			this.btn2.Size = new System.Drawing.Size(171, 39);
			this.btn2.TabIndex = 6;
			this.btn2.Text = "Step 2: Check License ...";
			this.btn2.UseVisualStyleBackColor = true;
			this.btn2.Click += new EventHandler(this.Btn2_Click);
			this.lstMsg.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.lstMsg.BackColor = System.Drawing.Color.Beige;
			this.lstMsg.FormattingEnabled = true;
			this.lstMsg.Location = new System.Drawing.Point(12, 96);
			this.lstMsg.Name = "lstMsg";
			this.lstMsg.Size = new System.Drawing.Size(545, 212);
			this.lstMsg.TabIndex = 5;
			this.btn1.Location = new System.Drawing.Point(9, 12);
			this.btn1.Name = "btn1";
			this.btn1.Size = new System.Drawing.Size(171, 39);
			this.btn1.TabIndex = 4;
			this.btn1.Text = "Step 1: Read License ...";
			this.btn1.UseVisualStyleBackColor = true;
			this.btn1.Click += new EventHandler(this.Btn1_Click);
			this.btnExit.DialogResult = DialogResult.Cancel;
			this.btnExit.Location = new System.Drawing.Point(455, 12);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(102, 39);
			this.btnExit.TabIndex = 8;
			this.btnExit.Text = "Exit";
			this.btnExit.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnExit;
			base.ClientSize = new System.Drawing.Size(569, 323);
			base.Controls.Add(this.btnExit);
			base.Controls.Add(this.txtHardwareID);
			base.Controls.Add(this.btn2);
			base.Controls.Add(this.lstMsg);
			base.Controls.Add(this.btn1);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FDebugLicense";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Check Program License ...";
			base.Load += new EventHandler(this.FDebugLicense_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
