using System.Windows;

namespace PrintServiceV2
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // WPF makes the first window created the application's MainWindow, so the instance is
            // reached through that property.
            new MainWindow();
            MainWindow?.Show(); // null when the window closed itself: another instance is running
        }
    }
}
