/*
 * Binds the editor to the shop information of the shared settings object, so edits change it in
 * place. The save button writes the whole settings to settings.json, not only this section.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrintServiceV2
{
    /// <summary>
    /// Interaction logic for ShopInfoControl.xaml
    /// </summary>
    public partial class ShopInfoControl : UserControl
    {
        public ShopInfoControl()
        {
            DataContext = AppSettings<TorsadexSetting>.GetData().ShopInformation;
            InitializeComponent();
        }

        private void SaveBtnClick(object sender, RoutedEventArgs e)
        {
            AppSettings<TorsadexSetting>.GetData().Save("settings.json");
            MessageBox.Show("Save completed", "Confirmation", MessageBoxButton.OK);
        }
    }
}
