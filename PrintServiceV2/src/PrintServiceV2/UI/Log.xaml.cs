/*
 * Code-behind for the log panel. It attaches to the shared LogService and registers a handler that
 * copies the full log text into LogTextBox on the UI thread. Its buttons add a log entry, open the
 * cash drawer after a password prompt, test print every printer, and sound the first configured
 * printer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PrintServiceV2.UI;

namespace PrintServiceV2
{
    public partial class Log : UserControl
    {
        
        /// <summary>
        /// LogService.Add locks on this object, so concurrent Add calls append to the list and the
        /// text one at a time.
        /// </summary>
        public static object _syncLock = new object();
        private LogService logService;
        
        public Log()
        {
            InitializeComponent();

            // Instance returns the single static LogService, so the new object created here serves
            // only to reach it.
            logService = new LogService().Instance;
            logService.Instance.DuplicateOrderIdUi = DuplicateOrderId;
            logService.Instance.Add(new logItem("Start Running Printer Interface."));
            logService.Instance.UpdateUiHandler += LogServiceOnUpdateUiHandler;

        }

        private void LogServiceOnUpdateUiHandler()
        {
            // Invoke marshals the update onto the UI thread, because Add can raise the event from
            // any thread; it blocks until the text box is updated.
            this.Dispatcher.Invoke(() =>
            {
                var sumAllLog = logService.Instance.GetLogText();
                LogTextBox.Text = sumAllLog;
            }
            );
        }

        private void Add_Log(object sender, RoutedEventArgs e)
        {
            logService.Instance.Add(new logItem(DateTime.Now.ToShortTimeString()));
            // Clearing ItemsSource first forces the list box to rebind, because LogList is a plain
            // List that raises no change notifications.
            LogListBox.ItemsSource = null;
            LogListBox.ItemsSource = logService.Instance.LogList;

            MessageService.SetMessage("HI rice" ,7000);
        }


        private void OpenDrawer(object sender, RoutedEventArgs e)
        {
            MyDialog dialog = new MyDialog("Please enter password to open drawer.","");
            dialog.Show();
            dialog.Closing += (sender2, e2) =>
            {
                MyDialog model = sender2 as MyDialog;
                if (!model.Canceled)
                {
                    
                    if (model.InputText == "88888888")
                    {
                        MessageBox.Show("Opening drawer");
                        var printer = Printers.List[0];
                        logService.Instance.Add(new logItem(printer.Name + " is opening drawer."));
                        PrintHelper.OpenDrawer(printer.Name);
                    }
                    else
                    {
                        MessageBox.Show("Password incorrect");
                    }
                }
            };
           
        }

        private void TestPrinterAll(object sender, RoutedEventArgs e)
        {
            Printers.TestAll();

        }

        private void ReloadLog(object sender, RoutedEventArgs e)
        {
            var printer = Printers.List[0];
            logService.Instance.Add(new logItem(printer.Name + " is testing  drawer."));
            PrintHelper.MakeSound(printer.Name);
        }

        private void CheckPrinter0(object sender, RoutedEventArgs e)
        {

        }
    }
}
