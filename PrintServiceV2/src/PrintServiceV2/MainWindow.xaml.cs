/*
 * Main window of a tray-resident print service. On construction it refuses to start a second copy;
 * otherwise it starts the self-hosted OWIN web API, sets the title, starts the auto-updater and
 * starts the kitchen log. After loading it minimizes itself into the notification area. Closing
 * the window only minimizes it unless _isExplicitClose has been set; the quit and
 * close-confirmation handlers set that flag, and Closed then disposes the tray icon and ends the
 * process. Tab buttons pick which of five controls is visible from the number in their Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Owin.Hosting;
using AutoUpdaterDotNET;
using System.Diagnostics;
using PrinterLog;
using System.Windows.Threading;
using System.Windows.Controls;
using PrintService.Model;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace PrintServiceV2
{
    public partial class MainWindow : MetroWindow
    {
        private const string TITLE = "Torsadex Printer Interface ";
        private Button previousButton;
        private List<Control> arrayTab;
        private System.Windows.Forms.NotifyIcon ni;
        private System.Windows.Forms.NotifyIcon _notifyIcon;
        /// <summary>
        /// Keeps the tray balloon to one showing per run.
        /// </summary>
        private bool _balloonShown;
        /// <summary>
        /// While this is false, OnClosing turns a close into a minimize. It must be set before
        /// calling Close whenever the program should really close.
        /// </summary>
        private bool _isExplicitClose;
        private MessageService _messageService;
        /// <summary>
        /// Stays null until the first Loaded event, so Setup and its event subscriptions run only
        /// once.
        /// </summary>
        private object firstClose;

        public MainWindow()
        {
            // Registered before InitializeComponent so that failures during window creation are
            // also reported.
            AppDomain.CurrentDomain.UnhandledException += MyHandler;
            InitializeComponent();
            MessageService.setContainer(MessageContainer);
            MessageService.SetMessageContainer(Message);
            string ProcessName = Process.GetCurrentProcess().ProcessName;
            Process[] printProcessArray = Process.GetProcessesByName(ProcessName);

            // Every process with this executable's name is counted, including this one, so a count
            // above 1 means another copy is already running. The flag is set first so OnClosing
            // lets the close through.
            if (printProcessArray.Length > 1)
            {
                MessageBox.Show(ProcessName + " already running");
                _isExplicitClose = true;
                Close();
            }
            else
            {
                try
                {
                    // Starts the OWIN self-hosted web API with Startup's configuration. Failures
                    // here, including those of the updater and log start, are shown and then
                    // rethrown.
                    WebApp.Start<PrintServiceV2.Startup>(url: "http://localhost:9000/");
                    setTitle();
                    AutoUpdater.Start("http://updates.example/download/printerinterface.v2.xml");
                    PrinterLog.KitchenLog.Start();
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error : on main window xaml");
                    MessageBox.Show(e.ToString());
                    throw;
                }
            }
        }

        void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show(string.Format("An unhandled exception occurred: {0}", e.Exception.Message), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            MessageBox.Show(string.Format("{0}", e.Exception.Source + e.Exception.StackTrace), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
   
        }

        /// <summary>
        /// Only shows the exception. AppDomain.UnhandledException cannot stop the process from
        /// ending.
        /// </summary>
        static void MyHandler(object sender, UnhandledExceptionEventArgs args)
        {   
            Exception e = (Exception)args.ExceptionObject;
            MessageBox.Show(e.Message + e.StackTrace, "Torsadex Printer Interface Error : ", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        
        public void TEST_LOG()
        {
            string eventSourceName = "dotNET Sample App";
            string eventLog = "Application";
            string eventLogEntry = ("Sample Event");


            if (!EventLog.SourceExists(eventSourceName))
            {
                EventLog.CreateEventSource(eventSourceName, eventLog);
            }

            EventLog.WriteEntry(eventSourceName, eventLogEntry);
            EventLog.WriteEntry(eventSourceName, eventLogEntry, EventLogEntryType.Warning, 234);
        }

        private void setTitle()
        {
            var versionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // Uses the file product version of the running assembly, for example TITLE followed by
            // " v1.2.3".
            this.Title = TITLE + " v" + versionInfo.ProductVersion;
        }
        /// <summary>
        /// Creates the tray icon once, loading Print.ico from the application directory; a missing
        /// file makes the Icon constructor throw. Clicking the icon or its balloon restores the
        /// window.
        /// </summary>
        private void Setup()
        {
            if (_notifyIcon == null)
            {
                _notifyIcon = new System.Windows.Forms.NotifyIcon();
                string FilePathIcon = AppDomain.CurrentDomain.BaseDirectory + @"\Print.ico";
                _notifyIcon.Icon = new System.Drawing.Icon(FilePathIcon);
                _notifyIcon.MouseClick += HandleNotifyIconOrBalloonClicked;
                _notifyIcon.BalloonTipClicked += HandleNotifyIconOrBalloonClicked;
                _notifyIcon.Text = this.Title;

            }

            // Subscribed on each call, so this must run only once; the firstClose guard in
            // MetroWindow_Loaded ensures that.
            this.Closed += OnClosed;
            this.StateChanged += HandleStateChanged;

        }
        /// <summary>
        /// The tray icon is hidden and disposed before exiting so it does not stay behind in the
        /// notification area. Environment.Exit then ends the whole process, including the web host.
        /// </summary>
        private void OnClosed(object sender, EventArgs eventArgs)
        {

            _notifyIcon.Visible = false;
            _notifyIcon.Icon = null;
            _notifyIcon.Dispose();
            System.Windows.Forms.Application.DoEvents();
            System.Environment.Exit(0);
        }
        private void HandleStateChanged(object sender, EventArgs e)
        {
            ShowHideWindow();

        }
        void ShowHideWindow()
        {
            // When minimized, the window leaves the taskbar and the tray icon appears. Restoring
            // reverses both.
            var isInvisible = (this.WindowState == WindowState.Minimized);
            this.ShowInTaskbar = !isInvisible;
            _notifyIcon.Visible = isInvisible;

            if (isInvisible && !_balloonShown)
            {
                // The balloon times out after 1000 ms and appears only the first time the window
                // is minimized.
                _notifyIcon.ShowBalloonTip(1000, null, "Torsadex Printer Interface", System.Windows.Forms.ToolTipIcon.None);
                _balloonShown = true;

            }
        }

        private void HandleNotifyIconOrBalloonClicked(object sender, EventArgs e)
        {
            // Show is needed first because OnStateChanged hides the window when it is minimized.
            this.Show();
            this.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Hide runs before base.OnStateChanged raises StateChanged, so HandleStateChanged sees a
        /// hidden window when it updates the taskbar and the tray icon.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
                this.Hide();

            base.OnStateChanged(e);
        }
        /// <summary>
        /// Without an explicit quit, the close is cancelled and the window goes to the tray
        /// instead. Setting Minimized already triggers ShowHideWindow through StateChanged, and
        /// calling it again is harmless because the balloon flag stops a second balloon.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            if (!this._isExplicitClose)
            {
                this.WindowState = WindowState.Minimized;
                e.Cancel = true;
                ShowHideWindow();
            }
        }

        /// <summary>
        /// The flag is set before Close so OnClosing does not cancel; Closed then ends the process.
        /// </summary>
        protected void QuitService(object sender, RoutedEventArgs e)
        {
            _isExplicitClose = true;
            _notifyIcon.Visible = false;
            this.Close();
        }

        /// <summary>
        /// Fills in missing totals on the receipt it is given and returns that same object. If
        /// OrderItems is null, the receipt comes back unchanged.
        /// </summary>
        private Receipt CalculateReceipt(Receipt data)
        {

            if (data.OrderItems != null)
            {

                // Items are priced and tagged only when SubTotal is 0. Each item's Tags must
                // already exist, because tags are added to it.
                if (data.SubTotal == 0)
                {
                    var itemCount = 1;

                    // Each item gets printers {1, 2, 0}. Tags depend on the item's 1-based
                    // position: items 1–3 get printer0, item 4 gets printer0-1 and skip, item 5
                    // gets printer1 and skip, items 6 and 7 get printer1-1 and printer1-2, item 8
                    // gets printer2, and later items get no tag.
                    foreach (ReceiptItem item in data.OrderItems)
                    {
                        data.SubTotal += item.ExtendedPrice;

                        //printing
                        item.Printers = new List<int> { 1, 2, 0 };
                        if (itemCount <= 3)
                        {
                            item.Tags.Add("printer0");
                        }

                        if (itemCount == 4)
                        {
                            item.Tags.Add("printer0-1");
                            item.Tags.Add("skip");
                        }

                        if (itemCount == 5)
                        {
                            item.Tags.Add("printer1");
                            item.Tags.Add("skip");
                        }


                        if (itemCount == 6)
                        {
                            item.Tags.Add("printer1-1");
                        }

                        if (itemCount == 7)
                        {
                            item.Tags.Add("printer1-2");
                        }

                        if (itemCount == 8)
                        {
                            item.Tags.Add("printer2");

                        }

                        itemCount++;


                    }
                }

                // Item-level discounts are always summed, even when SubTotal was supplied.
                var per = 0.0000M;
                for (int i = 0; i < data.OrderItems.Count; i++)
                {
                    per += data.OrderItems[i].Discount;
                }



                if (data.GrandTotal == 0)
                {
                    // For example, SubTotal 100, Discount 10, item discounts totalling 5 and
                    // ServiceCharge 8 give 93. A GrandTotal that is already non-zero is kept.
                    data.GrandTotal = data.SubTotal - data.Discount - per + data.ServiceCharge;
                }

                if (data.Received > 0)
                {
                    // Received 100 against GrandTotal 93 gives Change 7. When nothing has been
                    // received, Change is left as it is.
                    data.Change = data.Received - data.GrandTotal;
                }


            }

            return data;
        }

        /// <summary>
        /// After a Yes, the kitchen log is closed before the window. Setting _isExplicitClose lets
        /// the close go through, and Closed then exits the process.
        /// </summary>
        public void CloseRequest(object sender, RoutedEventArgs e) {
            MessageBoxResult result = MessageBox.Show("Are you sure to close this program?", "Close Confirmation", MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                KitchenLog.CloseProgram();
                _isExplicitClose = true;
                Close();
            }
        
        }

        private void ShowTab(object sender,RoutedEventArgs e)
        {
            // Only the previously pressed tab button is reset to gray, and the new one is marked
            // white.
            if (previousButton != null)
            {
                previousButton.Background = Brushes.LightGray; 
            }
            previousButton = (Button)sender;
            previousButton.Background = Brushes.White;
            // The button's Tag must hold an integer text that Int32.Parse accepts. The value is a
            // position in arrayTab, which MetroWindow_Loaded must already have filled.
            int tagIndex = Int32.Parse(((Button)sender).Tag.ToString());

            // All tabs are hidden first. A tagIndex outside 0–4 matches no tab and leaves all of
            // them hidden.
            Index0.Visibility = Visibility.Hidden;

            foreach (var item in arrayTab)
            {
                item.Visibility = Visibility.Hidden;
            }

            var count = 0;

            foreach (var item in arrayTab)
            {
                if (tagIndex == count)
                {
                    item.Visibility = Visibility.Visible;

                    // The printer list at position 2 loads its data the first time it is shown,
                    // and is not loaded again while IsInit is true.
                    if (count == 2)
                    {
                        PrinterListControl PrinterList = Index2;
                        if (!PrinterList.IsInit)
                        {
                            PrinterList.ShowDataInit();
                        }
                        

                    }
                }
                count++;
            }
        }

        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The order of this list defines the mapping from a button's Tag number to a tab: 0 is
            // Index0 through 4 is Index4.
            arrayTab = new List<Control>(){Index0,Index1,Index2,Index3,Index4};            

            if (firstClose == null)
            {
                firstClose = new Object();
                Setup();
            }

            // Minimizing at startup triggers the hide and the tray icon through OnStateChanged, so
            // the service starts in the notification area.
            this.WindowState = WindowState.Minimized;
        }
    }
}
