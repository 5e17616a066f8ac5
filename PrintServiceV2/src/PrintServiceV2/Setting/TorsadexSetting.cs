/*
 * The whole settings document saved as settings.json: fonts, shop texts, receipt labels and the
 * printer list. Each section is filled with defaults, so a missing file, or a file without a
 * section, still gives usable values. TorsadexSetting inherits the shared-instance loading and
 * Save from AppSettings of itself.
 */
namespace PrintServiceV2
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using PrintService.Model;

    public class TorsadexSetting : AppSettings<TorsadexSetting>
    {
        public SettingInfo Setting { get; set; } = new SettingInfo();
        public ShopInformation ShopInformation { get; set; } = new ShopInformation();
        public CustomTextSetting CustomTextSetting { get; set; } = new CustomTextSetting();

        /// <summary>
        /// Six default printers: index 0 in mode This, indexes 1 to 3 in KitchenA, and 99 and 100
        /// as cashier copies. None has a Name, so TestAll prints nothing until names are set. List
        /// positions differ from Index values; for example, index 99 sits at position 4 and index
        /// 100 at position 5.
        /// </summary>
        public List<PrinterInformation> Printers { get; set; } = new List<PrinterInformation>
        {
            new PrinterInformation { Index = 0, TagLooking = "printer0", Mode = Mode.This },
            new PrinterInformation { Index = 1, TagLooking = "printer1", Mode = Mode.KitchenA },
            new PrinterInformation { Index = 2, TagLooking = "printer2", Mode = Mode.KitchenA },
            new PrinterInformation { Index = 3, TagLooking = "printer3", Mode = Mode.KitchenA },
            new PrinterInformation { Index = 99, TagLooking = "copy1", Mode = Mode.CashierCopy },
            new PrinterInformation { Index = 100, TagLooking = "copy2", Mode = Mode.CashierCopy },
        };
    }

    public class SettingInfo
    {
        public FontSet GeneralFont { get; set; } = new FontSet();
        public FontSet ShopNameFont { get; set; } = new FontSet { FontSize = 14, FontStyle = FontStyle.Bold };
        public FontSet TitleFont { get; set; } = new FontSet { FontSize = 11 };
        public FontSet Header1Font { get; set; } = new FontSet { FontSize = 9 };
        public FontSet Header2Font { get; set; } = new FontSet { FontSize = 9 };
        public FontSet FooterFont { get; set; } = new FontSet { FontSize = 9 };
        public FontSet KitchenFont { get; set; } = new FontSet { FontSize = 12 };
        public FontSet TableFont { get; set; } = new FontSet { FontSize = 16, FontStyle = FontStyle.Bold };
        public bool SecondCashier { get; set; }
    }

    public class FontSet
    {
        public string FontFamily { get; set; } = "Arial";
        public float FontSize { get; set; } = 10;
        public FontStyle FontStyle { get; set; } = FontStyle.Regular;

        /// <summary>
        /// A shallow copy is a full copy here, since the three fields are a string and two values.
        /// </summary>
        public FontSet Clone()
        {
            return (FontSet)MemberwiseClone();
        }

        public override string ToString()
        {
            // The defaults give "Arial, 10pt, Regular".
            return FontFamily + ", " + FontSize + "pt, " + FontStyle;
        }
    }

    public class ShopInformation
    {
        public string ShopName { get; set; } = "Shop Name";
        public string Header1 { get; set; } = "Address";
        public string Header2 { get; set; } = "Tax ID";
        public string Footer { get; set; } = "Thank you";
        public string LogoPath { get; set; } = "";
        public string FooterPicturePath { get; set; } = "";
        /// <summary>
        /// Taken from the machine when the object is built; a value present in settings.json
        /// replaces it on load.
        /// </summary>
        public string ComputerName { get; set; } = Environment.MachineName;
        public string ComputerUuid { get; set; }
    }

    public class CustomTextSetting
    {
        public string ReceiptHeader { get; set; } = "Receipt";
        public string ReceiptId { get; set; } = "Receipt No";
        public string Date { get; set; } = "Date";
        public string Service { get; set; } = "Service";
        public string AddtionalDiscount { get; set; } = "Discount";
        public string CardCharge { get; set; } = "Card Charge";
        public string BeforeVat { get; set; } = "Before VAT";
        public string Vat { get; set; } = "VAT";
        public string GrandTotal { get; set; } = "Grand Total";
    }
}
