using System;
using System.Windows.Forms;

using Calvirix.Util;
using Calvirix.Util.License3;

namespace Calvirix.Hipaa.ICDCoderTool
{
	/// <summary>
	/// Starts the ICD Coder Tool.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The product whose licence this tool reads and activates.
		/// </summary>
		public static CalvirixProductKind ProductID = CalvirixProductKind.ICDCoderTool;

		/// <summary>
		/// True when the licence is active or trial runs are left; the Search button checks it.
		/// </summary>
		public static bool Licensed;


		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault( false );

			Licensed = LicenseInfo.Read( ProductID ).SubscriptionActive || CTrial.Left( "ICD Coder Tool" ) > 0;

			Application.Run( new Lookup() );
		}
	}
}
