/*
 * View model for editing service-line defaults, holding FaciityCode, PCQualifier and UOM values.
 * Its Save and Cancel commands each show a message box.
 */
namespace Calvirix.Apps.HipaaGen.ViewModel
{
    class SvcLineDefaultVM : VMBase
    {
        public System.Windows.Input.ICommand SaveCmd { get; set; }
        public System.Windows.Input.ICommand CancelCmd { get; set; }
        public SvcLineDefaultVM()
        {
            SaveCmd = new RelayCommand(SaveCmdExe);
            CancelCmd = new RelayCommand(CancelCmdExe);
        }

        private string _facilityCode;
        public string FaciityCode
        {
            get => _facilityCode;
            set
            {
                _facilityCode = value;
                // The raised name matches the property's own spelling, FaiciityCode, so bindings
                // must use that exact spelling.
                OnPropertyChanged("FaciityCode");
            }
        }

        private string _PCQualifier;
        public string PCQualifier
        {
            get => _PCQualifier;
            set
            {
                _PCQualifier = value;
                OnPropertyChanged("PCQualifier");
            }
        }

        /// <summary>
        /// This is a plain auto-property, so changing it raises no notification and a bound view
        /// does not refresh.
        /// </summary>
        public string UOM { get; set; }

        private void RestoreFromSqlite()
        {



        }


        private void SaveCmdExe(object Parameters)
        {
            System.Windows.MessageBox.Show("save");
        }

        private void CancelCmdExe(object Parameters)
        {
            System.Windows.MessageBox.Show("Cancel");
        }
    }
}
