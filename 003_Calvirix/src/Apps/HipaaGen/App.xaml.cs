using System.Windows;

namespace Calvirix.Apps.HipaaGen
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
    }
}
