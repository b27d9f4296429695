using System.Windows;
using Calvirix.Apps.HipaaGen.ViewModel;

namespace Calvirix.Apps.HipaaGen.View
{
    /// <summary>
    /// Interaction logic for SvcLineDefault.xaml: edits the service-line defaults held by SvcLineDefaultVM.
    /// </summary>
    public partial class SvcLineDefault : Window
    {
        public SvcLineDefault()
        {
            InitializeComponent();
            DataContext = new SvcLineDefaultVM();
        }
    }
}
