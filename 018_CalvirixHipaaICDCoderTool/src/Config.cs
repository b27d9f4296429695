using System;
using System.IO;
using System.Windows.Forms;

using Calvirix.Hipaa.ICDCoderTool.Properties;

namespace Calvirix.Hipaa.ICDCoderTool
{
	/// <summary>
	/// Dialog that edits the paths of the four code files kept in the user settings.
	/// </summary>
	public partial class Config : Form
	{
		public Config()
		{
			InitializeComponent();

			// Each browse button fills the text box on its row.
			btn10CM.Tag = txt10CM;
			btn10PCS.Tag = txt10PCS;
			btn9CM.Tag = txt9CM;
			btn9PCS.Tag = txt9PCS;
		}


		/// <summary>
		/// Shows the dialog. On OK the paths are stored and saved in the user settings.
		/// </summary>
		/// <returns>True when OK was pressed and a path changed.</returns>
		public static bool Execute()
		{
			using ( Config dlg = new Config() )
			{
				dlg.txt10CM.Text = Settings.Default.ICD10CM;
				dlg.txt10PCS.Text = Settings.Default.ICD10PCS;
				dlg.txt9CM.Text = Settings.Default.ICD9CM;
				dlg.txt9PCS.Text = Settings.Default.ICD9PCS;

				if ( dlg.ShowDialog() != DialogResult.OK )
				{
					return false;
				}

				bool changed = dlg.txt10CM.Text != Settings.Default.ICD10CM ||
					dlg.txt10PCS.Text != Settings.Default.ICD10PCS ||
					dlg.txt9CM.Text != Settings.Default.ICD9CM ||
					dlg.txt9PCS.Text != Settings.Default.ICD9PCS;

				if ( changed )
				{
					Settings.Default.ICD10CM = dlg.txt10CM.Text;
					Settings.Default.ICD10PCS = dlg.txt10PCS.Text;
					Settings.Default.ICD9CM = dlg.txt9CM.Text;
					Settings.Default.ICD9PCS = dlg.txt9PCS.Text;
					Settings.Default.Save();
				}
				return changed;
			}
		}


		private void btnBrowse_Click( object sender, EventArgs e )
		{
			TextBox txt = (TextBox)( (Button)sender ).Tag;
			using ( OpenFileDialog dlg = new OpenFileDialog() )
			{
				dlg.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				if ( File.Exists( txt.Text ) )
				{
					dlg.InitialDirectory = Path.GetDirectoryName( txt.Text );
					dlg.FileName = Path.GetFileName( txt.Text );
				}
				if ( dlg.ShowDialog( this ) == DialogResult.OK )
				{
					txt.Text = dlg.FileName;
				}
			}
		}
	}
}
