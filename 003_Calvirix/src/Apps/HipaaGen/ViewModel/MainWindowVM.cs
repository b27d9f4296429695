/*
 * View model for the main window. It exposes the commands the window binds to, plus two file path
 * properties that raise change notifications. Each Programmer command forwards its parameter to a
 * static CommandProgrammer handler, and exit closes the window handed in at construction.
 * RelayCommand adapts plain delegates to ICommand and ties its change event to WPF's requery
 * mechanism.
 */
using System;
using System.Windows.Input;
using Calvirix.Apps.HipaaGen.Data;
using Calvirix.Apps.HipaaGen.Data.H837I;
using Calvirix.Apps.HipaaGen.Data.MSExcel;
using Calvirix.Edi.GenLib.H837I;

namespace Calvirix.Apps.HipaaGen.ViewModel
{
    internal class MainWindowVM : VMBase
    {
        private MainWindow _mainWindow;

        public MainWindowVM()
        {
            // Commands are created once here, so the getters below always hand out these same
            // instances.
            _exitAppCommand = new RelayCommand(ExitApp);
            _ProgrammerExcelCmd = new RelayCommand(CommandProgrammer.ExcelCommand);
            _ProgrammerInitFileCmd = new RelayCommand(CommandProgrammer.InitFileCommand);
            _ProgrammerSqliteCmd = new RelayCommand(CommandProgrammer.SqliteCommand);
            _ProgrammerAzureCmd = new RelayCommand(CommandProgrammer.AzureCommand);
            _DefaultSvcLineCmd = new RelayCommand(CommandProgrammer.DefaultSvcLine);
        }
        /// <summary>
        /// Chains to the parameterless constructor so the commands exist before the window is
        /// stored. ExitApp relies on the window supplied here.
        /// </summary>
        public MainWindowVM(MainWindow mainWindow) : this() {_mainWindow = mainWindow;}



        #region Command

        private RelayCommand _testCommand;
        private RelayCommand _exitAppCommand;
        private RelayCommand _ProgrammerExcelCmd;
        private RelayCommand _ProgrammerInitFileCmd;
        private RelayCommand _ProgrammerSqliteCmd;
        private RelayCommand _ProgrammerAzureCmd;
        private RelayCommand _DefaultSvcLineCmd;
        public ICommand TestCommand
        {
            get
            {
                // Created on first read and reused afterwards. Its predicate always allows
                // execution.
                if (_testCommand == null)
                    _testCommand = new RelayCommand((param) => this.ExecuteTest(), (param) => this.CanTest());
                return _testCommand;
            }
        }
        private void ExitApp(object param)
        {
            // Closes the window that was supplied to the second constructor.
            _mainWindow.Close();
        }
        private void ExecuteTest()
        {
            
        }
        private bool CanTest()
        {
            return true;
        }

        #endregion

        #region Properiy

        private string _inputClaimFile;
        public string InputClaimFile
        {
            get => _inputClaimFile;
            // Passes the field, the new value and the property name to VMBase's SetProperty.
            set => SetProperty(ref _inputClaimFile, value, "InputClaimFile");
        }

        private string _output837File;
        public string Output837File
        {
            get => _output837File;
            set
            {
                // Assigns the value and raises the notification on every set, even when the value
                // has not changed.
                _output837File = value;
                OnPropertyChanged("Output837File");
            }
        }

        public ICommand ProgrammerExcelCommand
        {
            get { return _ProgrammerExcelCmd; }
        }

        public ICommand ProgrammerInitFileCommand
        {
            get { return _ProgrammerInitFileCmd; }
        }

        public ICommand ProgrammerSqliteCommand
        {
            get { return _ProgrammerSqliteCmd; }
        }
        public ICommand ProgrammerAzureCommand
        {
            get { return _ProgrammerAzureCmd; }
        }
        public ICommand DefaultSvcLineCommand
        {
            get { return _DefaultSvcLineCmd; }
        }
        #endregion

    }

    public class RelayCommand : ICommand
    {
        /// <summary>
        /// A null predicate means the command can always run.
        /// </summary>
        private readonly Predicate<object> _canExecute;
        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            // The action is required, but the predicate may be omitted.
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // Without a predicate the command is always enabled. Otherwise the predicate decides
            // for the given parameter.
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers attach to CommandManager.RequerySuggested, so WPF re-queries CanExecute on
            // its own and this class never raises the event itself.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public void Execute(object parameter)
        {
            // Runs the action with no CanExecute check. A caller such as a WPF binding checks
            // CanExecute before calling.
            _execute(parameter);
        }
    }


}
