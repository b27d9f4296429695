/*
 * Drives the HipaaGen main window. On load it logs the user on to a license session, restores file
 * paths and customer mode from Settings, and in trial mode substitutes sample input and output
 * paths. The first tab builds an 837 file from a standard claims workbook, or from a standard
 * workbook merged with a customer data file, into a chosen output file. The production tab reuses
 * those inputs and writes to a dated file in the configured production folder. Both tabs go
 * through RunGenerate837, which reports failure as a returned message, and the exchange control
 * number in Settings advances only after a successful production run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Input;
using Calvirix.Util;
using Calvirix.Hipaa.App.Def;
using Calvirix.Apps.HipaaGen.Customer.PRILAVEL;
using Calvirix.Apps.HipaaGen.Properties;
using Calvirix.Hipaa.App.DxExcel;

namespace Calvirix.Apps.HipaaGen
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static fields are initialized before instance fields, so MyProduct is already set when
        /// this session is built with the single-product list.
        /// </summary>
        Util.LicenseSub2.Sub2Session _session = new Util.LicenseSub2.Sub2Session(new List<CalvirixProductKind> { MyProduct });
        private static CalvirixProductKind MyProduct = CalvirixProductKind.HipaaGen;
        /// <summary>
        /// Static flag handed to the 837 converter; it is set from the subscription check on load
        /// and forced to true by a production run that has passed its own license check.
        /// </summary>
        private static bool bActiveLicense = false;

        public MainWindow()
        {
            InitializeComponent();
            // The Developer menu items bind to the commands of the view model.
            DataContext = new ViewModel.MainWindowVM(this);
            // set mapping file input box to zero height
            this.gridMain.RowDefinitions[1].Height = new GridLength(0d);
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Pop up the dialog to ask user to input valid email address
            mnuDeveloper.Visibility = Visibility.Collapsed;
            // A logon error is only shown as a warning; what decides shutdown is whether the
            // session ended up with an email address.
            string error = await _session.LogOn();
            if (!string.IsNullOrEmpty(error))
            {
                Prog.Warning(error);
            }
            if (string.IsNullOrEmpty(_session.MyEmail))
            {
                Application.Current.Shutdown();
            }
            bActiveLicense = _session.IsSubscriptionActive(CalvirixProductKind.HipaaGen);
            if (bActiveLicense)
            {
                this.txtLicense.Visibility = Visibility.Hidden;
            }
            Title = CalvirixApp.ProductTitle(Assembly.GetExecutingAssembly(), bActiveLicense);

            // The control number shown is read straight from Settings; RestoreSettings, called
            // next, touches only paths and customer mode.
            txtControlNo.Text = Settings.Default.ExchangeControlNo.ToString();
            RestoreSettings();

            // for trial use only
            if (!bActiveLicense)
            {
                // These trial defaults run after RestoreSettings, so they replace any restored
                // input and output paths; the input box is cleared when the sample workbook is not
                // under Documents\Calvirix Computing.
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                string inputfile = Path.Combine(folder, "Calvirix Computing", "H837-P-Claims.xlsx");
                if (File.Exists(inputfile))
                {
                    txtInputFile.Text = inputfile;
                }
                else
                {
                    txtInputFile.Text = null;
                }

                txtOutputFile.Text = Path.Combine(folder, "Output837.txt");
            }

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ExitApp();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the production tab (index 1) needs setup; selecting any other tab does nothing
            // here.
            if (tc.SelectedIndex != 1)
            {
                return;
            }

            // The production tab keeps no input paths of its own; they are copied from the main
            // tab each time it is selected, so edits on the main tab carry over.
            txtProdStdInputFile.Text = txtInputFile.Text;
            txtProdCustomerFile.Text = txtCustomerFile.Text;
            string outfolder = Settings.Default.ProductionFolder;
            if (Directory.Exists(outfolder))
            {
                this.txtProductionOutputFile.Text = ProductionFile(outfolder);
            }
            else
            {
                // Without an existing production folder there is nowhere to write the dated file,
                // so the user is sent back to the first tab.
                Prog.Info("Please use Setting menu to set up a Production Run folder for 837 files");
                tc.SelectedIndex = 0;
            }
        }

        private async void Window_ClosedXXX(object sender, EventArgs e)
        {
            //log user email address off of the license server
            await _session.LogOff();
        }

        private void mnuOpendInputFile_Click(object sender, RoutedEventArgs e)
        {
            // Shared by both "open input" menu items; a sender that is not a MenuItem is ignored,
            // mnuOpenStdInputFile opens the standard file, and any other name opens the customer
            // file.
            MenuItem menu = sender as MenuItem;
            if (menu == null)
            {
                return;
            }
            if (menu.Name == "mnuOpenStdInputFile")
            {
                if (File.Exists(this.txtInputFile.Text))
                {
                    Process.Start(this.txtInputFile.Text);
                }
                else
                {
                    Prog.Info("Specified standard input file does not exist.");
                }
            }
            else
            {
                if (File.Exists(this.txtCustomerFile.Text))
                {
                    Process.Start(this.txtCustomerFile.Text);
                }
                else
                {
                    Prog.Info("Specified customer input file does not exist.");
                }
            }
        }

        private void mnuOpenOutputFile_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(this.txtOutputFile.Text))
            {
                // The output is plain text, so it is opened in Notepad explicitly.
                Process.Start("notepad.exe", this.txtOutputFile.Text);
            }
            else
            {
                Prog.Info("Output file does not exist.");
            }
        }

        private void mnuFileExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void mnuResetControlNumber_Click(object sender, RoutedEventArgs e)
        {
            SetControlNo dlg = new SetControlNo();
            if (dlg.ShowDialog() == true)
            {
                // The new number is read back from Settings rather than from the dialog, and the
                // production file name is rebuilt because the control number is part of it.
                txtControlNo.Text = Settings.Default.ExchangeControlNo.ToString();
                string outfolder = Settings.Default.ProductionFolder;
                this.txtProductionOutputFile.Text = ProductionFile(outfolder);
            }
        }

        private void mnuSetProductionFolder_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg1 = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string folder = dlg1.SelectedPath;
                // Saved at once, since SaveSettings on close does not store the production folder.
                Settings.Default.ProductionFolder = folder;
                Settings.Default.Save();
                txtProductionOutputFile.Text = ProductionFile(folder);
            }
        }

        private void mnuCustomer_Click(object sender, RoutedEventArgs e)
        {
            // Only the layout changes here; IsChecked is read again when generating, when running
            // production and when saving settings.
            this.SetCustomerFileInput(mnuCustomer.IsChecked);
        }

        private void mnuMyLicense_Click(object sender, RoutedEventArgs e)
        {
            string msg = "Date: " + WebTime.DateTimeString + "\n";
            // Once the HipaaGen subscription is active, every license in the session is listed,
            // not only HipaaGen's.
            if (_session.IsSubscriptionActive(CalvirixProductKind.HipaaGen))
            {
                msg += "License for " + _session.MyEmail + " :\n";
                foreach (var license in _session.MyLicenses)
                {
                    msg += string.Format("{0} from {1:MM/dd/yyyy} to {2:MM/dd/yyyy}\n",
                        license.ProductName, license.StartDate, license.EndDate);
                }
            }
            else
            {
                msg += "No license found for " + _session.MyEmail + "\n";
            }

            Prog.Info(msg);
        }

        private void mnuResetEmail_Click(object sender, RoutedEventArgs e)
        {
            if (_session.Restart())
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Shared by the standard and customer browse buttons; the clicked button's name picks the
        /// target box, and anything other than btnInputFile fills the customer box. The starting
        /// folder always comes from the standard input path, even for the customer button, and the
        /// choice reaches Settings only when the window closes.
        /// </summary>
        private void btnBrowseInputFile_Click(object sender, RoutedEventArgs e)
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog
            {
                CheckFileExists = true,
                InitialDirectory = GetInitPath(this.txtInputFile.Text, Settings.Default.InputFile),
                Filter = "Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*"
            };

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                // update textbox value
                if (((Button)e.OriginalSource).Name == "btnInputFile")
                {
                    this.txtInputFile.Text = dlg.FileName;
                }
                else
                {
                    this.txtCustomerFile.Text = dlg.FileName;
                }
            }
        }

        private void btnOutputFile_Click(object sender, RoutedEventArgs e)
        {
            // Configure save file dialog box
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog
            {
                OverwritePrompt = true,
                InitialDirectory = GetInitPath(this.txtOutputFile.Text, Settings.Default.OutputFile),
                Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*"
            };

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                this.txtOutputFile.Text = dlg.FileName;
                // Only the folder is stored here, which GetInitPath accepts as well as a file
                // path; on close SaveSettings replaces it with the full file path if that file
                // exists.
                Settings.Default.OutputFile = Path.GetDirectoryName(this.txtOutputFile.Text);
                Settings.Default.Save();
            }
        }

        private async void btnCreate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A test run uses the current control number without advancing it and passes false
                // for production.
                int nControl = Settings.Default.ExchangeControlNo;
                string infile = this.txtInputFile.Text;
                string customerfile = this.txtCustomerFile.Text;
                string outfile = this.txtOutputFile.Text;
                string result = await RunGenerate837(infile, customerfile, outfile, nControl, false);
                if (!string.IsNullOrEmpty(result))
                {
                    // RunGenerate837 returns null on success and the message otherwise; throwing
                    // it sends it to the same warning as any other failure.
                    throw new Exception(result);
                }
                Prog.Info("Done. 837 file: " + outfile);
            }
            catch (Exception ex)
            {
                Prog.Warning(ex.Message);
            }
        }

        private async void btnProductionRun_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // determine subscription active
                if (!_session.MyLicense(MyProduct).SubscriptionActive)
                {
                    // Checks run in order: license, standard input file, customer file (only in
                    // customer mode), then confirmation; the first failure jumps to the catch and
                    // nothing is generated.
                    throw new Exception("This feature is not available in trial mode.");
                }
                // check input file exists
                string infile = this.txtProdStdInputFile.Text;
                if (!File.Exists(infile))
                {
                    throw new Exception("Input file does not exist. " + infile);
                }
                if ((bool)this.mnuCustomer.IsChecked)
                {
                    string prodCustomerFile = this.txtProdCustomerFile.Text;
                    if (!File.Exists(prodCustomerFile))
                    {
                        throw new Exception("Customer data file does not exist. " + prodCustomerFile);
                    }
                }
                // confirm by typing 'prod'
                if (this.txtConfirm.Text.ToLower() != "prod")
                {
                    // The comparison ignores case, so "PROD" or "Prod" pass, but extra spaces do
                    // not.
                    throw new Exception("Please enter 'prod' to confirm production run.");
                }

                // run
                int nControl = Settings.Default.ExchangeControlNo;
                string stdfile = this.txtProdStdInputFile.Text;
                string customerfile = this.txtProdCustomerFile.Text;
                string outfile = this.txtProductionOutputFile.Text;
                // The license was just confirmed, so the shared flag is set to true before it is
                // passed to the converter.
                bActiveLicense = true;
                string result = await RunGenerate837(stdfile, customerfile, outfile, nControl, true);
                if (!string.IsNullOrEmpty(result))
                {
                    throw new Exception(result);
                }
                Prog.Info($"Done for control number {nControl}");
                // increment control no
                nControl += 1;
                // Reached only after success, since a failure throws past this point; e.g. control
                // 42 becomes 43, is saved at once, and the next production file becomes
                // H837P-000000043-<today>.dat.
                Settings.Default.ExchangeControlNo = nControl;
                Settings.Default.Save();
                this.txtControlNo.Text = nControl.ToString();
                this.txtProductionOutputFile.Text = ProductionFile(Settings.Default.ProductionFolder);
            }
            catch (Exception ex)
            {
                Prog.Warning(ex.Message);
            }
        }

        /// <summary>
        /// Generate a file name for 837 file for production run
        /// </summary>
        /// <returns>File Name</returns>
        private string ProductionFile(string outfolder)
        {
            int nControl = Settings.Default.ExchangeControlNo;
            // The control number is zero-padded to nine digits and followed by today's date as
            // yyyyMMdd, e.g. 42 gives H837P-000000042-, then the date, then .dat, so the name
            // changes with either the number or the day.
            string filename = string.Format("H837P-{0:000000000}-{1:yyyyMMdd}.dat", nControl, DateTime.Now);
            return Path.Combine(outfolder, filename);
        }

        /// <summary>
        /// Returns null when the book was read and converted, or the exception message when any
        /// step failed; the wait cursor is put back in finally either way.
        /// </summary>
        private async Task<string> RunGenerate837(string stdfile, string customerfile,
            string outfile, int nControl, bool bProduction)
        {
            // setup for error message output
            string error = null;

            // change to wait icon
            Cursor saveCursorType = this.Cursor;
            this.Cursor = Cursors.Wait;

            try
            {
                HipaaBook book;
                // In customer mode Convert2Std merges the customer file into the standard
                // workbook's data; otherwise the standard workbook is read on its own.
                if (mnuCustomer.IsChecked == false)
                {
                    book = DxExcelRead.ReadHipaaBook(stdfile);
                }
                else
                {
                    book = Convert2Std.PopulateCustomerData(stdfile, customerfile);
                }

                string debugOutFile;
                bool bDebug = (bool)mnuDebug.IsChecked;
                // With Debug checked, the book is also written as a standard-format workbook to a
                // fixed file in Documents, after deleting any earlier copy, and bDebug is passed
                // on to the converter.
                if (bDebug)
                {
                    debugOutFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                        @"H837 Debug Excel.xlsx");
                    if (File.Exists(debugOutFile))
                    {
                        File.Delete(debugOutFile);
                    }

                    var debug = new DxExcelFileAsync(null, CancellationToken.None);
                    await Task.Run(() => { debug.WriteAsync(book, debugOutFile, ExcelOutputFormat.Std); });
                }

                // Test and production runs share this call; bProduction, the shared license flag
                // and bDebug are passed through unchanged.
                Commands.ConvertDefaultExcelTo837(book, outfile, nControl, bProduction, bActiveLicense, bDebug);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            finally
            {
                this.Cursor = saveCursorType;
            }

            return error;
        }

        private void ExitApp()
        {
            SaveSettings();
        }

        private void SaveSettings()
        {
            // Get the abs path from _input.Text
            string strPath = this.txtInputFile.Text;
            // Each path is saved only if its file still exists, so a cleared or bad box leaves the
            // old setting; customer mode is always saved, the customer file only while that mode
            // is on.
            if (File.Exists(strPath))
            {
                Settings.Default.InputFile = strPath;
            }

            // Get the abs path from _output.Text
            strPath = this.txtOutputFile.Text;
            if (File.Exists(strPath))
            {
                Settings.Default.OutputFile = strPath;
            }

            Settings.Default.CustomerMode = (bool)this.mnuCustomer.IsChecked;
            if ((bool)this.mnuCustomer.IsChecked)
            {
                strPath = this.txtCustomerFile.Text;
                if (File.Exists(strPath))
                {
                    Settings.Default.CustomerDataFile = strPath;
                }
            }

            Settings.Default.Save();
        } // SaveSettings ()

        private void RestoreSettings()
        {
            string strPath = Settings.Default.InputFile;
            if (File.Exists(strPath))
            {
                this.txtInputFile.Text = strPath;
            }

            strPath = Settings.Default.OutputFile;
            // Only an existing file restores the output box; a folder stored by the save-dialog
            // handler fails File.Exists and leaves the box unchanged.
            if (File.Exists(strPath))
            {
                this.txtOutputFile.Text = strPath;
            }

            this.mnuCustomer.IsChecked = Settings.Default.CustomerMode;
            // The layout must follow the restored mode, since the constructor collapsed the
            // customer row regardless.
            this.SetCustomerFileInput(this.mnuCustomer.IsChecked);
            if ((bool)mnuCustomer.IsChecked)
            {
                strPath = Settings.Default.CustomerDataFile;
                if (File.Exists(strPath))
                {
                    txtCustomerFile.Text = strPath;
                }
            }
        }

        /// <summary>
        /// Get initial folder path for File Open and Save dialog boxes.
        /// </summary>
        /// <param name="Current">File path in the Textbox</param>
        /// <param name="DefaultFolder">Last path saved to application configuration file</param>
        /// <returns></returns>
        private string GetInitPath(string Current, string DefaultFolder)
        {
            string folder;
            try
            {
                // The textbox path wins over the saved one, and a file path is reduced to its
                // folder, e.g. D:\claims\in.xlsx gives D:\claims. An empty value, a path
                // GetAttributes cannot find, or a missing folder all throw and fall back to
                // Documents.
                folder = string.IsNullOrEmpty(Current) ? DefaultFolder : Current;
                if (string.IsNullOrEmpty(folder))
                {
                    throw new Exception("folder does not exist.");
                }

                var attr = File.GetAttributes(folder);
                if (!attr.HasFlag(FileAttributes.Directory))
                {
                    folder = Path.GetDirectoryName(folder);
                }

                if (!Directory.Exists(folder))
                {
                    throw new Exception("folder does not exist.");
                }
            }
            catch (Exception)
            {
                // Default path to user Documents folder
                folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            return folder;
        }

        /// <summary>
        /// Set the UI layout by showing/hiding Customer File textbox
        /// </summary>
        /// <param name="bCustomerMode"></param>
        private void SetCustomerFileInput(bool bCustomerMode)
        {
            if (bCustomerMode)
            {
                // Auto sizes row 1 to its content, showing the customer file box on both tabs; a
                // fixed height of 0 hides it.
                this.gridMain.RowDefinitions[1].Height = new GridLength(0d, GridUnitType.Auto);
                this.gridProduction.RowDefinitions[1].Height = new GridLength(0d, GridUnitType.Auto);
            }
            else
            {
                this.gridMain.RowDefinitions[1].Height = new GridLength(0d);
                this.gridProduction.RowDefinitions[1].Height = new GridLength(0d);
            }
        }

        /// <summary>
        /// Get the folder where the app is launched from
        /// </summary>
        /// <returns></returns>
        private string GetAppLunchFolder()
        {
            // This is the process's current working directory, which need not be the executable's
            // folder.
            return Environment.CurrentDirectory;
        }
    }
}
