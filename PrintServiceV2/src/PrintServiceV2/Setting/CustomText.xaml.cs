/*
 * Edits the custom label texts used for receipt fields. The constructor takes CustomTextSetting
 * from AppSettings and makes it the DataContext before InitializeComponent runs. Save writes all
 * the settings to settings.json, while Reset empties every label in both the setting object and
 * its control, saves, and confirms with a message box.
 */
namespace PrintServiceV2
{
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// Interaction logic for CustomText.xaml
    /// </summary>
    public partial class CustomText : UserControl
    {

        public CustomTextSetting customTextSetting {get; set; }

        public CustomText()
        {
            customTextSetting = AppSettings<TorsadexSetting>.GetData().CustomTextSetting;
            DataContext = customTextSetting;
            InitializeComponent();
        }

        private void SaveBtnClick(object sender, RoutedEventArgs e)
        {
            AppSettings<TorsadexSetting>.GetData().Save("settings.json");
            MessageBox.Show("Save completed", "Confirmation", MessageBoxButton.OK);
        }

        /// <summary>
        /// Control names match the properties, except that the Discount control pairs with
        /// AddtionalDiscount.
        /// </summary>
        private void ResetBtnClick(object sender, RoutedEventArgs e)
        {
                this.customTextSetting.ReceiptId = "";
                this.customTextSetting.Date = "";
                this.customTextSetting.Service = "";
                this.customTextSetting.AddtionalDiscount = "";
                this.customTextSetting.CardCharge = "";
                this.customTextSetting.BeforeVat = "";
                this.customTextSetting.Vat = "";
                this.customTextSetting.GrandTotal = "";
                this.ReceiptId.Text = "";
                this.Date.Text = "";
                this.Service.Text = "";
                this.Discount.Text = "";
                this.CardCharge.Text = "";
                this.BeforeVat.Text = "";
                this.Vat.Text = "";
                this.GrandTotal.Text = "";
                // Layout is refreshed after the controls are cleared and before the save and the
                // message box.
                UpdateLayout();
                AppSettings<TorsadexSetting>.GetData().Save("settings.json");
                MessageBox.Show("Factory reset : custom-text completed", "Confirmation", MessageBoxButton.OK);
        }
    }
}
