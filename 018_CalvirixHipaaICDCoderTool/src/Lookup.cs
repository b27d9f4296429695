/*
 * Restores window placement and the three radio choices from user settings, sets default code
 * files once on first run, and builds one `_icd10` searcher that serves every search. Searches run
 * only when `Program.Licensed` is true. They read the radio groups to choose one of four code sets
 * and a code or description search. Closing the form writes the state back to settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Calvirix.Hipaa;
using Calvirix.Hipaa.Util;
using Calvirix.Hipaa.ICDCoderTool.Properties;
using System.Reflection;



namespace Calvirix.Hipaa.ICDCoderTool
{
	public partial class Lookup : Form
	{
		#region Variables

		/// <summary>
		/// One shared searcher, reset after the code files are reconfigured so later searches use
		/// the new files.
		/// </summary>
		ICD10 _icd10;

		#endregion


		#region Constructors

		public Lookup()
		{
			InitializeComponent();

			// Manual positioning makes the saved `Location` take effect instead of the designer's
			// `CenterScreen`.
			StartPosition = FormStartPosition.Manual;
			Location = Settings.Default.WinLocation;
			Size = Settings.Default.WinSize;
			// A saved minimized state reopens as `Normal`, so the form is never restored as
			// minimized.
			if ( Settings.Default.WinState == FormWindowState.Minimized )
			{
				WindowState = FormWindowState.Normal;
			}
			else
			{
				WindowState = Settings.Default.WinState;
			}

			lblVersion.Text = "Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

			tc.SelectedIndex = 0;
			// Each group is set from one bool and its negation, so exactly one button per group
			// ends up checked.
			radICD10.Checked = Settings.Default.RadioICD10Code;
			radICD9.Checked = !Settings.Default.RadioICD10Code;
			radCM.Checked = Settings.Default.RadioCMCode;
			radPCS.Checked = !Settings.Default.RadioCMCode;
			radCode.Checked = Settings.Default.RadioSearchCode;
			radDescription.Checked = !Settings.Default.RadioSearchCode;

			// `Initialized` defaults to `False`, so default files are set on the first run and the
			// saved flag skips this afterwards.
			if ( !Settings.Default.Initialized )
			{
				Default.setDefaultFiles();
				Settings.Default.Initialized = true;
				Settings.Default.Save();
			}

			_icd10 = new ICD10();
		}

		#endregion



		#region Event Handlers

		private void Lookup_FormClosing( object sender, FormClosingEventArgs e )
		{
			Settings.Default.WinState = WindowState;
			if ( WindowState == FormWindowState.Normal )
			{
				Settings.Default.WinLocation = Location;
				Settings.Default.WinSize = Size;
			}
			else
			{
				// When the form is maximized or minimized, `RestoreBounds` gives its normal-size
				// bounds, so the next launch reopens at that size.
				Settings.Default.WinLocation = RestoreBounds.Location;
				Settings.Default.WinSize = RestoreBounds.Size;
			}
			Settings.Default.RadioICD10Code = radICD10.Checked;
			Settings.Default.RadioCMCode = radCM.Checked;
			Settings.Default.RadioSearchCode = radCode.Checked;
			Settings.Default.Save();
		}


		private void radCode_CheckedChanged( object sender, EventArgs e )
		{
			lblSearch.Text = ( radCode.Checked ? "Search Code:" : "Search keyword in description:" );
		}


		private void linkWWW_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			Process.Start( "http://www.vendor.example" );
		}

		private void linkMail_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			Process.Start( "http://www.vendor.example/home/email" );
		}


		private void btnSearch_Click( object sender, EventArgs e )
		{
			if ( Program.Licensed )
			{
				search();
			}
			else
			{
				Prog.Info( "Your trial has expired.  Please visit www.vendor.example for license information." );
			}
		}


		private void txtSearchFor_KeyDown( object sender, KeyEventArgs e )
		{
			if ( e.KeyCode == Keys.Return )
			{
				btnSearch_Click( sender, e );
			}
		}


		private void btnConfigCodeFiles_Click( object sender, EventArgs e )
		{
			if ( Config.Execute() )
			{
				// The reset happens only when `Config.Execute()` returns true.
				_icd10.Reset();
			}
		}


		#endregion
		
		
		#region User functions

		private void search()
		{
			// The list is cleared first, so old results disappear even when the keyword is empty
			// or nothing matches.
			lst.Items.Clear();

			string keyword = txtSearchFor.Text.Trim();
			if ( string.IsNullOrEmpty( keyword ) )
			{
				MessageBox.Show( "You did not enter anything to search for." );
				return;
			}

			bool searchInCode = true;
			ICD icd = ICD.ICD10CM;
			// For example, ICD-9 with Procedure gives `ICD.ICD9PCS`; both branches overwrite the
			// initial values.
			if ( radICD10.Checked )
			{
				icd = ( radCM.Checked ? ICD.ICD10CM : ICD.ICD10PCS );
				searchInCode = radCode.Checked;
			}
			else
			{
				icd = ( radCM.Checked ? ICD.ICD9CM : ICD.ICD9PCS );
				searchInCode = radCode.Checked;
			}

			List<string> matches;
			if ( searchInCode )
			{
				matches = _icd10.SearchCodes( icd, keyword );
			}
			else
			{
				matches = _icd10.SearchDescriptions( icd, keyword );
			}

			if ( matches.Count > 0 )
			{
				lst.Items.AddRange( matches.ToArray() );
			}
			else
			{
				MessageBox.Show( "No match found for keyword: " + keyword );
			}
		}

		#endregion

		private void btnActivateLicenseKey_Click( object sender, EventArgs e )
		{
			LicenseActivation.Execute( Program.ProductID );
		}

	}
}
