using System;
using System.IO;
using Calvirix.Hipaa.ICDCoderTool.Properties;
using System.Windows.Forms;

namespace Calvirix.Hipaa.ICDCoderTool
{
    /// <summary>
    /// Classes used to assign values to the program's application settings.
    /// </summary>
    /// <remarks>
    /// User-scoped settings are defined in the Properties.Settings.Designer.cs and can be changed.
    /// Code files are found here:
    /// http://www.cms.gov/Medicare/Coding/ICD10/codes-for-download.html
    /// </remarks>
    class Default
    {
        /// <summary>
        /// File names of the bundled code lists; each is looked for in the Data folder beside the
        /// executable.
        /// </summary>
        private const String _ICD10CM = "icd10cm_order_2013.txt";

        private const String _ICD10PCS = "icd10pcs_order_2013.txt";

        private const String _ICD9CM = "CMS31_DESC_LONG_DX.txt";

        private const String _ICD9PCS = "CMS31_DESC_LONG_SG.txt";

        /// <summary>
        /// Checks every list file and stores its full path in the user settings. It throws on the
        /// first missing file before Save runs; settings assigned earlier in the call stay changed
        /// in memory until the caller saves them.
        /// </summary>
        public static void setDefaultFiles()
        {
            String sDir;
            String sFile;

            sDir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Data");

            sFile = Path.Combine(sDir, _ICD10CM);

            if (!File.Exists(sFile))
            {
                throw new Exception("Default ICD-10CM code file does not existis.");
            }

            Settings.Default.ICD10CM = sFile;

            sFile = Path.Combine(sDir, _ICD10PCS);

            if (!File.Exists(sFile))
            {
                throw new Exception("Default ICD-10PCS code file does not existis.");
            }

            Settings.Default.ICD10PCS = sFile;

            sFile = Path.Combine(sDir, _ICD9CM);

            if (!File.Exists(sFile))
            {
                throw new Exception("Default ICD-9CM code file does not existis.");
            }

            Settings.Default.ICD9CM = sFile;

            sFile = Path.Combine(sDir, _ICD9PCS);

            if (!File.Exists(sFile))
            {
                throw new Exception("Default ICD-9PCS code file does not existis.");
            }

            Settings.Default.ICD9PCS = sFile;

            // Persists the user-scoped settings so later runs read these paths.
            Settings.Default.Save();
        }


    }
}
