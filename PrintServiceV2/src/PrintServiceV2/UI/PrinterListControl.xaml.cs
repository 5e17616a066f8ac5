/*
 * Printer settings screen: each configured PrinterInformation appears as a ListView row, and the
 * row's child controls are found by name and wired to that item. ShowDataInit must run after the
 * rows are generated. It fills the printer and mode combos and hooks change handlers that write
 * straight into the bound items. It also hides a row's settings controls while the row has no
 * printer name. Save writes the list and the second-cashier flag to settings.json, and the test
 * buttons print a generated test page through CustomCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using PrintService.Model;

namespace PrintServiceV2
{
    /// <summary>
    /// Interaction logic for PrinterListControl.xaml
    /// </summary>
    public partial class PrinterListControl : UserControl
    {
        public bool IsInit { get; set; }
        public List<PrinterInformation> List = Printers.List;
        private ObservableCollection<string> InstalledPrinter;
        private ObservableCollection<Mode> PrinterMode;
        private bool _secondCashier = false;
        public PrinterListControl()
        {
            List = Printers.List;

            // Snapshot of installed printer names taken at construction; printers installed later
            // are added when a dropdown opens.
            InstalledPrinter = new ObservableCollection<string>();
            foreach (var printername in Printers.InstalledPrinters)
            {
                InstalledPrinter.Add(printername);
            }

            // Init for Mode
            PrinterMode = new ObservableCollection<Mode>();
            // These are the ten modes that can be picked; a stored mode outside this list leaves
            // the combo with no selection.
            PrinterMode.Add(Mode.This);
            PrinterMode.Add(Mode.Kitchen);
            PrinterMode.Add(Mode.CashierCopy);
            PrinterMode.Add(Mode.ThisAndKitchen);
            PrinterMode.Add(Mode.KitchenThisAndCashier);
            PrinterMode.Add(Mode.KitchenA);
            PrinterMode.Add(Mode.KitchenB);
            PrinterMode.Add(Mode.KitchenC);
            PrinterMode.Add(Mode.KitchenAB_PrinterMode);
            PrinterMode.Add(Mode.KitchenAC);

            InitializeComponent();
            // ItemsSource is set after InitializeComponent, because ListViewPrinters exists only
            // from then on.
            ListViewPrinters.ItemsSource = List;

        }

      
        /// <summary>
        /// This just for unselect ListviewItem whenever user click.
        /// </summary>
        public void OnListView_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (sender != null && sender is ListView)
            {
                (sender as ListView).SelectedIndex = -1;
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }




        public void ShowDataInit()
        {
            _secondCashier = AppSettings<TorsadexSetting>.GetData().Setting.SecondCashier;
            // UpdateLayout makes the ListView generate item containers so ContainerFromItem below
            // can return them; Items[0] requires at least one printer in the list.
            ListViewPrinters.UpdateLayout();
            ListViewPrinters.ScrollIntoView(ListViewPrinters.Items[0]);
            var generator = this.ListViewPrinters.ItemContainerGenerator;

            // Init Second Cashier
            var isSecondCashier = VisualTreeHelperExtensions.FindVisualChild<CheckBox>(this,"SecondCashierCheckBok");
            // The check box is found by name in this control's visual tree, and its changes are
            // held in _secondCashier until Save.
            isSecondCashier.IsChecked = _secondCashier;
            isSecondCashier.Checked += (sender, args) =>
            {
                _secondCashier = true;
            };
            isSecondCashier.Unchecked += (sender, args) =>
            {
                _secondCashier = false;
            };

            foreach (PrinterInformation item in ListViewPrinters.Items)
            {

                // Conditions need to show
                var listviewItem = (ListViewItem)generator.ContainerFromItem(item);

                //Printer -----------------------

                List<Control> hidingControls = new List<Control>();//controls need to hide when name=Please select

                var lbTag = VisualTreeHelperExtensions.FindVisualChild<Label>(listviewItem, "PrinterLabel");
                // The label shows the tag this printer filters on, replaced by a smaller fixed
                // caption for the two copy printers.
                lbTag.Content = item.TagLooking;
                //for copy item
                if (item.Index == 99)
                {
                    lbTag.Content = "Copy Items 1";
                    lbTag.FontSize =  7.5;
                }
                if (item.Index == 100)
                {
                    lbTag.Content = "Copy Items 2";
                    lbTag.FontSize = 7.5;
                }
               
                var comboPrinter = VisualTreeHelperExtensions.FindVisualChild<ComboBox>(listviewItem, "PrinterCombo");
                // WPF requires Items to be empty before ItemsSource can be set, otherwise it
                // throws.
                comboPrinter.Items.Clear();
                comboPrinter.ItemsSource = InstalledPrinter;
                comboPrinter.SelectedItem = item.Name;

                //Refresh only when dropdown
                
                comboPrinter.DropDownOpened += ((sender, args) =>
                {
                    // Names are only ever added here, so a printer removed after startup stays in
                    // the list.
                    foreach (string printername in PrinterSettings.InstalledPrinters)
                    {
                        if (!InstalledPrinter.Contains(printername))
                        {
                            InstalledPrinter.Add(printername);
                        }

                    }
                });
                comboPrinter.SelectionChanged += (sender, args) =>
                {
                    // The choice is written into the item at once, and the row's controls are then
                    // shown or hidden to match.
                    item.Name = ( sender as ComboBox).SelectedItem.ToString() ;
                    AutoCheckVisibleElements(item, hidingControls);
                };

                //Station -----------------------
                var station = VisualTreeHelperExtensions.FindVisualChild<TextBox>(listviewItem, "Station");
                // Controls collected in hidingControls are hidden while the row has no printer
                // name; the printer combo is not collected, so it stays usable.
                hidingControls.Add(station);

                //User mode ---------------------

                var comboUserMode = VisualTreeHelperExtensions.FindVisualChild<ComboBox>(listviewItem, "comboPrinterMode");
                comboUserMode.Items.Clear();
                comboUserMode.ItemsSource = PrinterMode;
                comboUserMode.SelectedItem = item.Mode;
                comboUserMode.SelectionChanged += (sender, args) =>
                {
                    // Falls back to Mode.This when the selection is not a Mode, for example when
                    // it is null.
                    item.Mode = (sender as ComboBox).SelectedItem is Mode ? (Mode)(sender as ComboBox).SelectedItem: Mode.This ;
                };
                hidingControls.Add(comboUserMode);

               
                var offset = VisualTreeHelperExtensions.FindVisualChild<TextBox>(listviewItem, "Offset");
                hidingControls.Add(offset);
                var linesBlank = VisualTreeHelperExtensions.FindVisualChild<TextBox>(listviewItem, "BlankLines");
                hidingControls.Add(linesBlank);
                
                var enableSound = VisualTreeHelperExtensions.FindVisualChild<CheckBox>(listviewItem, "Sound");
                enableSound.Checked += (sender, args) =>
                {
                    item.EnableSound = true;
                };
                enableSound.Unchecked += (sender, args) =>
                {
                    item.EnableSound = false;
                };
                hidingControls.Add(enableSound);

                var testPrinter = VisualTreeHelperExtensions.FindVisualChild<Button>(listviewItem, "TestPrinterButton");
                testPrinter.Click += (sender, args) =>
                {
                    printTestEach(item);
                };
                hidingControls.Add(testPrinter);

                // Sets the row's initial visibility from the stored printer name.
                AutoCheckVisibleElements(item, hidingControls);
            }

            // Set once every row's handlers are attached.
            IsInit = true;

        }

        private void AutoCheckVisibleElements(PrinterInformation printer,List<Control> controls)
        {

            // A null or empty name hides every collected control; any other name shows them all.
            if (string.IsNullOrEmpty(printer.Name))
            {
                foreach (var control in controls)
                {
                    control.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                foreach (var control in controls)
                {
                    control.Visibility = Visibility.Visible ;
                }
            }
        }

        private  void TestButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
           
        }

        private void AutoCheckVisibleElements()
        {
          
        }

        private void printTestEach(PrinterInformation printer)
        {

            // A row without a printer name prints nothing.
            if (printer.Name=="" || printer.Name==null)
            {
                return;
            }

            List<PrintService.Model.NameValue> _commands = Printers.GenerateTestText(printer);
            // Each test uses a fresh CustomCommand, so BeepSound starts true and every test can
            // beep if the printer has sound enabled.
            new CustomCommand().Compute(_commands, printer).Print();
        }

      
        public void Save(object sender, RoutedEventArgs e)
        {
          // Save and show message then close this control.
          AppSettings<TorsadexSetting>.GetData().Printers = this.List;
          AppSettings<TorsadexSetting>.GetData().Setting.SecondCashier = _secondCashier;
          // Both values were assigned into the loaded settings object above, so this one write
          // saves the printer rows and the second-cashier flag together.
          AppSettings<TorsadexSetting>.GetData().Save("settings.json");
          MessageBox.Show("Save completed", "Confirmation", MessageBoxButton.OK);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void TestPrintAll(object sender, RoutedEventArgs e)
        {
            Printers.TestAll();
        }
    }
}
