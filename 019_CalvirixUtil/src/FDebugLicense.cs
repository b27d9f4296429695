/*
 * Shows a modal diagnostic dialog for the license of one product kind. On load it shows this PC's
 * hardware ID, or the error message if reading it fails. The first button lists the raw lines of
 * the product's license file, and the second shows the fields parsed by LicenseInfo.Read. The
 * constructor is private, so Execute is the only way to open the dialog and the only place the
 * product kind is set.
 */
using Calvirix.Util.License3;
using System;
using System.IO;
using System.Windows.Forms;
namespace Calvirix.Util
{
	public partial class FDebugLicense : Form
	{
		private CalvirixProductKind _ProductKind;
		public static void Execute(CalvirixProductKind kind)
		{
			new FDebugLicense
			{
				_ProductKind = kind
			}.ShowDialog();
		}
		private FDebugLicense()
		{
			this.InitializeComponent();
		}
		private void FDebugLicense_Load(object sender, EventArgs e)
		{
			string text = "??";
			try
			{
				text = LicenseCode.PcHardwareID();
			}
			catch (Exception ex)
			{
				text = ex.Message;
			}
			// The prefix is shown even when text holds an exception message.
			this.txtHardwareID.Text = "Hardware ID of this PC is: " + text;
		}
		private void Btn1_Click(object sender, EventArgs e)
		{
			string text = LicenseFile.FQN(this._ProductKind);
			this.DisplayLicenseFromFile(text);
		}
		private void Btn2_Click(object sender, EventArgs e)
		{
			LicenseInfo info = LicenseInfo.Read(this._ProductKind);
			this.DisplayLicenseFromLicenseInfo(info);
		}
		private void DisplayLicenseFromFile(string file)
		{
			try
			{
				// A missing file or a failed read is reported as a list line instead of being
				// thrown. The error is appended without clearing, so earlier lines stay.
				if (!System.IO.File.Exists(file))
				{
					throw new Exception("File:" + file + " does not exists.");
				}
				string[] array = System.IO.File.ReadAllLines(file);
				this.lstMsg.Items.Clear();
				string[] array2 = array;
				for (int i = 0; i < array2.Length; i++)
				{
					string text = array2[i];
					this.lstMsg.Items.Add(text);
				}
			}
			catch (Exception ex)
			{
				this.lstMsg.Items.Add("Error: " + ex.Message);
			}
		}
		private void DisplayLicenseFromLicenseInfo(LicenseInfo info)
		{
			this.lstMsg.Items.Clear();
			this.lstMsg.Items.Add("Valid: " + info.Valid);
			this.lstMsg.Items.Add("Error: " + info.Error);
			this.lstMsg.Items.Add("Product: " + info.ProductName);
			this.lstMsg.Items.Add(" ");
			this.lstMsg.Items.Add("User: " + info.Email);
			this.lstMsg.Items.Add("Company: " + info.Company);
			string value = "Support: ";
			// A StartDate of DateTime.MinValue means there is no support period, so the line stays
			// as just "Support: ".
			if (info.StartDate != DateTime.MinValue)
			{
				value = value + info.StartDate.ToShortDateString() + " - " + info.EndDate.ToShortDateString();
			}
			this.lstMsg.Items.Add(value);
			this.lstMsg.Items.Add(" ");
			this.lstMsg.Items.Add("Hardware ID: " + info.HardwareID);
			this.lstMsg.Items.Add("License Key: " + info.LicenseKey);
		}
	}
}
