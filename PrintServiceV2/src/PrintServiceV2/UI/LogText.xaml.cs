/*
 * Code-behind for the log panel. The constructor gets a LogService instance, gives it the
 * DuplicateOrderId control, logs a start message and subscribes to its UI update event. The
 * buttons add a log entry with the short time and post a message, open the drawer of the first
 * listed printer, or run a test print on all printers.
 */
namespace PrintServiceV2
{
    using System;
    using System.Collections.Generic;
    using System.Printing;
    using System.Security.Cryptography;
    using System.Security.Policy;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Threading;



    /// <summary>
    /// Interaction logic for LogText.xaml
    /// </summary>
    public partial class LogText : System.Windows.Controls.UserControl
    {
        public static Object _syncLock = new Object();
        private LogService logService;

        public LogText()
        {
            this.InitializeComponent();

            this.logService = new LogService().Instance;
            // The control is handed over before any entry is added, so the log service has it from
            // the first message on.
            this.logService.Instance.DuplicateOrderIdUi = this.DuplicateOrderId;

            this.logService.Instance.Add(new logItem("Start Running Printer Interface."));
            this.logService.Instance.UpdateUiHandler += this.LogServiceOnUpdateUiHandler;
        }


        private void LogServiceOnUpdateUiHandler()
        {
        }

        private void Add_Log(object sender, RoutedEventArgs e)
        {
            logService.Instance.Add(new logItem(DateTime.Now.ToShortTimeString()));
            MessageService.SetMessage("HI rice", 7000);
        }

        private void OpenDrawer(object sender, RoutedEventArgs e)
        {
            // Uses the first entry of Printers.List, so at least one printer must be listed.
            var printerName = Printers.List[0];
            logService.Instance.Add(new logItem(printerName.Name + " is opening drawer."));
            // The log line is written before the drawer command is sent.
            PrintHelper.OpenDrawer(printerName.Name);
        }

        private void TestPrinterAll(object sender, RoutedEventArgs e)
        {
            Printers.TestAll();
        }

        private void ReloadLog(object sender, RoutedEventArgs e)
        {
        }
    }
}
