/*
 * Lets the user view and change the fonts used for printing. The constructor loads the shared
 * SettingInfo from AppSettings and shows each of the seven font sets as text. Each set-font button
 * names its font set in its Tag. The click handler opens a Windows Forms font dialog seeded with
 * that set, writes the chosen family, size and style into the selected set and saves
 * settings.json.
 */
namespace PrintServiceV2
{
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Interop;
    using System.Windows.Media;


    /// <summary>
    /// Interaction logic for FontSetting.xaml
    /// </summary>
    public partial class FontSetting : UserControl
    {
        public string GeneralDisplay { get; set; }

        /// <summary>
        /// SettingInfo from AppSettings whose font sets the click handler edits before saving
        /// through AppSettings.
        /// </summary>
        private SettingInfo _font;

        public FontSetting()
        {
            this.GeneralDisplay = "AAAAAA";

            this.InitializeComponent();
            
            this._font = AppSettings<TorsadexSetting>.GetData().Setting;
            this.General.Text = this._font.GeneralFont.ToString();
            this.ShopName.Text = this._font.ShopNameFont.ToString();
            this.Footer.Text = this._font.FooterFont.ToString();
            this.Kitchen.Text = this._font.KitchenFont.ToString();
            this.Header1.Text = this._font.Header1Font.ToString();
            this.Header2.Text = this._font.Header2Font.ToString();
            this.Table.Text = this._font.TableFont.ToString();
        }

        private void ResetFontButtonClick(object sender, RoutedEventArgs e)
        {
        }

        private void SetFontButtonClick(object sender, RoutedEventArgs e)
        {
            var b = (System.Windows.Controls.Button)sender;
            // The Tag must be one of the seven font set names; any other value falls to default,
            // which edits a new FontSet outside the settings and shows it in the General text
            // block.
            var setMode = b.Tag.ToString();

            FontSet fontSetInstance ;
            System.Windows.Controls.TextBlock textBlock;
                
            switch (setMode)
            {
                case "GeneralFont":
                    fontSetInstance = this._font.GeneralFont;
                    textBlock = this.General;
                    break;
                case "ShopNameFont":
                    fontSetInstance = this._font.ShopNameFont;
                    textBlock = this.ShopName;
                    break;
                case "Header1Font":
                    fontSetInstance = this._font.Header1Font;
                    textBlock = this.Header1;
                    break;
                case "Header2Font":
                    fontSetInstance = this._font.Header2Font;
                    textBlock = this.Header2;
                    break;
                case "FooterFont":
                    fontSetInstance = this._font.FooterFont;
                    textBlock = this.Footer;
                    break;
                case "KitchenFont":
                    fontSetInstance = this._font.KitchenFont;
                    textBlock = this.Kitchen;                
                    break;
                case "TableFont":
                    fontSetInstance = this._font.TableFont;
                    textBlock = this.Table;
                    break;
                default:
                    fontSetInstance = new FontSet();
                    textBlock = this.General;
                    break;
            }


            System.Windows.Forms.FontDialog font = new System.Windows.Forms.FontDialog();
            // The dialog starts from the selected set's current family, size and style.
            font.Font = new Font(fontSetInstance .FontFamily, fontSetInstance .FontSize, fontSetInstance.FontStyle);
            // If the dialog is cancelled, neither the font set nor the settings file changes.
            if (font.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                fontSetInstance.FontFamily = font.Font.FontFamily.Name;
                fontSetInstance.FontSize = font.Font.Size;
                fontSetInstance.FontStyle = font.Font.Style;
                textBlock.Text = fontSetInstance.ToString();

                // Saves all the settings data to settings.json, not only the edited font.
                AppSettings<TorsadexSetting>.GetData().Save("settings.json");
            }
        }
    }
}
