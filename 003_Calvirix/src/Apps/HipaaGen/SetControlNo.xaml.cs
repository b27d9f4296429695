/*
 * Dialog that edits the stored exchange control number. It shows the saved value and saves a new
 * one only when the text parses as an integer, closing with DialogResult true.
 */
using Calvirix.Apps.HipaaGen.Properties;

namespace Calvirix.Apps.HipaaGen
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SetControlNo.xaml
    /// </summary>
    public partial class SetControlNo : Window
    {
        public SetControlNo()
        {
            this.InitializeComponent();

            this.txtControlNo.Text = Settings.Default.ExchangeControlNo.ToString();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            int n;
            if (int.TryParse(this.txtControlNo.Text, out n))
            {
                Settings.Default.ExchangeControlNo = n;
                Settings.Default.Save();
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                // On invalid input nothing is saved and the window stays open for another try.
                MessageBox.Show("Invalid Control Number");
            }
        }
    }
}
