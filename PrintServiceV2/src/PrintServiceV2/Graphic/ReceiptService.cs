/*
 * Renders a customer receipt onto a GDI+ print page and sends it to a named printer. A controller
 * builds it with the logo and footer image paths, optionally sets Payment, and calls Compute to
 * copy and filter the receipt for the target printer. It then calls Print, which opens the cash
 * drawer when the receipt asks for it. The PrintPage callback sizes the layout to the page and
 * runs Draw, which stacks logo and header, item table, totals and footer onto the GenerateGraphic
 * helper in _g. Labels come from CustomTextSetting with built-in English fallbacks, and fonts and
 * shop texts come from the application settings.
 */
using PrintService.Model;
using PrintServiceV2.Graphic;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PrintServiceV2.Graphic
{
    class ReceiptService : KitchenServiceBase
    {
        public Graphics _printGraphics;
        Receipt _receipt;
        /// <summary>
        /// Set by Compute when the receipt asks for it and never cleared, so every Print on this
        /// instance kicks the drawer.
        /// </summary>
        bool _needOpenDrawer;
        public Image Logo { get; set; }
        public Image FooterPicture { get; set; }

        /// <summary>
        /// When true, adds the receipt title and the received/change lines.
        /// </summary>
        public bool Payment { get; set; }

        /// <summary>
        /// Each image is copied into a new Bitmap so its file stream can be closed right after
        /// reading. A null or empty path leaves that image null.
        /// </summary>
        public ReceiptService(string logoPath, string footerPath)
        {
            try
            {
                if (logoPath == null || logoPath == "")
                {
                    Logo = null;
                }
                else
                {
                    using (var bmpTemp = new FileStream(logoPath, FileMode.Open, FileAccess.Read))
                    {
                        Logo = new Bitmap(Image.FromStream(bmpTemp));
                    }
                }
                if (footerPath == null || footerPath == "")
                {
                    FooterPicture = null;
                }
                else
                {
                    using (var bmpTemp = new FileStream(footerPath, FileMode.Open, FileAccess.Read))
                    {
                        FooterPicture = new Bitmap(Image.FromStream(bmpTemp));
                    }
                }
            }
            catch (Exception)
            {
                // Any read failure drops the footer. A logo loaded before the failure is kept; a
                // failed logo load leaves Logo null and skips the footer read.
                FooterPicture = null;
            }
        }
        public ReceiptService()
        {
        }

        /// <summary>
        /// Sum of line discounts over every item Compute has seen, including filtered ones. It is
        /// never reset, so each receipt needs a fresh instance, which is what the controllers
        /// create.
        /// </summary>
        decimal sumDiscountEachLine = 0;
        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            _printer = printer;
            if (receiptOriginal.OpenDrawer)
            {
                _needOpenDrawer = true;
            }
            Receipt receipt_computed = receiptOriginal.Clone() as Receipt;
            receipt_computed.OrderItems.Clear();
            // Printer 99 keeps every line. Other printers drop lines tagged "skip" whose
            // ExtendedPrice is 0, so a skip-tagged 0.00 line is hidden but a skip-tagged 5.00 line
            // still prints.
            receiptOriginal.OrderItems.ForEach(itemline =>
            {
                sumDiscountEachLine += itemline.Discount;
                if (_printer.Index == 99)
                {
                    receipt_computed.OrderItems.Add(itemline);
                }
                else if (itemline.Tags.Contains("skip") && (itemline.ExtendedPrice == 0))
                {

                }
                else
                {
                    receipt_computed.OrderItems.Add(itemline);
                }

            });

            _receipt = receipt_computed;
            return this;
        }

        /// <summary>
        /// Read once when the instance is created, so later settings changes need a new instance.
        /// </summary>
        public CustomTextSetting customText = AppSettings<TorsadexSetting>.GetData().CustomTextSetting;

        internal override void Draw(Graphics graphics)
        {

            // A new GenerateGraphic wraps the page's Graphics at the width that SetPaperWidth
            // stored just before this call.
            _g = new GenerateGraphic(graphics, _paperWidth);

            DrawHeaderLogo();
            DrawHeader();
            DrawBody();
            DrawSummary3();
            DrawFooter();
            DrawFooterPicture();
        }

        internal void DrawFooterPicture()
        {
            if (FooterPicture != null)
            {
                _g.NewLine(1);
                _g.AddPicture(FooterPicture);
                _g.NewLine(1);
            }
        }

        /// <summary>
        /// Prints the logo, then the shop name in ShopNameFont, then Header1 and Header2, each
        /// split on '\n' into centred lines. A blank line comes before Header2.
        /// </summary>
        void DrawHeaderLogo()
        {
            if (Logo != null)
            {
                _g.AddPicture(Logo);
            }
            var shopInformation = AppSettings<TorsadexSetting>.GetData().ShopInformation;
            if (!string.IsNullOrEmpty(shopInformation.ShopName))
            {
                FontSet fontSet = AppSettings<TorsadexSetting>.GetData().Setting.ShopNameFont;
                _g.SetFontSize(fontSet, false);
                _g.AddTextCenter(shopInformation.ShopName);
            }

            // Size 7 stays in force only when neither header is present.
            _g.SetFontSize(7);
            if (!string.IsNullOrEmpty(shopInformation.Header1))
            {
                _g.SetFontSize(AppSettings<TorsadexSetting>.GetData().Setting.Header1Font, false);
                foreach (var itemHeader1 in shopInformation.Header1.Split('\n'))
                {
                    _g.AddTextCenter(itemHeader1);
                }
            }
            if (!string.IsNullOrEmpty(shopInformation.Header2))
            {
                _g.SetFontSize(AppSettings<TorsadexSetting>.GetData().Setting.Header2Font, false);
                _g.NewLine(1);
                foreach (var itemHeader2 in shopInformation.Header2.Split('\n'))
                {
                    _g.AddTextCenter(itemHeader2);
                }
            }
            _g.NewLine(1);
        }

        /// <summary>
        /// Payment receipts get a title: the custom ReceiptHeader, or "Receipt" when it is blank.
        /// After that come the receipt number, the date, and the optional cashier, customer count
        /// and payment type lines.
        /// </summary>
        internal void DrawHeader()
        {
            FontSet fontSet = AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont;

            _g.SetFontSize(9);
            if (Payment)
            {
                _g.AddTextCenter(string.IsNullOrWhiteSpace(customText.ReceiptHeader) ? "Receipt" : customText.ReceiptHeader);
                _g.NewLine(1);
            }


            string customText_value = "";
            if (!string.IsNullOrEmpty(_receipt.ReceiptId))
            {
                _g.SetFontSize(fontSet, true);
                customText_value = string.IsNullOrWhiteSpace(customText.ReceiptId) ? "Receipt No " : customText.ReceiptId;
                _g.AddText(customText_value + " : " + _receipt.ReceiptId);
            }

            // A non-empty DateString prints as sent, unless it is only whitespace, in which case
            // no date line appears. An empty one falls back to Date, formatted day/month/year with
            // 24-hour time in en-GB.
            if (!string.IsNullOrEmpty(_receipt.DateString))
            {
                if (!string.IsNullOrWhiteSpace(_receipt.DateString))
                {
                    customText_value = string.IsNullOrWhiteSpace(customText.Date) ? "Date " : customText.Date;
                    _g.AddText(customText_value + " : " + _receipt.DateString);
                }
            }
            else
            {
                customText_value = string.IsNullOrWhiteSpace(customText.Date) ? "Date " : customText.Date;
                _g.AddText(customText_value + " : " + _receipt.Date.ToString("dd/MM/yyyy HH:mm:ss", new CultureInfo("en-GB")));
            }
            _g.SetFontSize(fontSet, false);
            if (!string.IsNullOrEmpty(_receipt.Cashier))
            {
                _g.AddText("Cashier : " + _receipt.Cashier);
            }

            // A count of "0" is treated as absent.
            if ((!string.IsNullOrEmpty(_receipt.CustomerCount)) && (_receipt.CustomerCount != "0"))
            {
                _g.AddText("Customer : " + _receipt.CustomerCount);
            }

            if (!string.IsNullOrEmpty(_receipt.PaymentType))
            {
                _g.AddText("Payment Type : " + _receipt.PaymentType);
            }

            _g.NewLine(1);
        }

        /// <summary>
        /// Prints custom header pairs, a preview banner, the reference title in TableFont, then a
        /// two-column item table with a line above and below.
        /// </summary>
        void DrawBody()
        {
            if (_receipt.CustomHeaders != null)
            {
                _g.ConvertNameValues(_receipt.CustomHeaders);
            }

            if (_receipt.IsPreview == true)
            {
                _g.AddTextCenter("**** PREVIEW ****");
            }

            _g.SetFontSize(AppSettings<TorsadexSetting>.GetData().Setting.TableFont, false);
            var uniqueFont = AppSettings<TorsadexSetting>.GetData().Setting.TableFont;
            if (!string.IsNullOrEmpty(_receipt.Reference))
            {
                _g.AddTitle(_receipt.Reference, null, new Font(uniqueFont.FontFamily, uniqueFont.FontSize)).NewLine(1);
            }

            _g.SetFontSize(AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont, false);
            _g.AddKeyValue("        Items", "Price").DrawLine();
            _receipt.OrderItems.ForEach(item =>
            {
                _g.AddItemLineWithPrice(item);
            });
            _g.DrawLine();
        }

        /// <summary>
        /// The breakdown between the item count and the grand total appears only when SubTotal
        /// differs from GrandTotal or Vat is non-zero. For example, SubTotal 100, GrandTotal 100
        /// and Vat 0 print just the count and the grand total.
        /// </summary>
        void DrawSummary3()
        {
            string customText_value = "";
            // Counts units, not lines: quantities 2 and 3 give "5 Items".
            var itemCount = _receipt.OrderItems.Sum(o => o.Quantity);
            _g.AddKeyValue(itemCount + " Items ", "");
            if ((_receipt.SubTotal != _receipt.GrandTotal) || (_receipt.Vat != 0))
            {
                _g.AddKeyValue("Total ", _receipt.SubTotal.ToString("N"));

                if (sumDiscountEachLine > 0)
                {
                    _g.AddKeyValue("Items Discount ", "-" + sumDiscountEachLine.ToString("N"));
                }

                if (_receipt.ServiceCharge > 0)
                {
                    customText_value = string.IsNullOrWhiteSpace(customText.Service) ? "Service " : customText.Service;
                    _g.AddKeyValue(customText_value + " (" + _receipt.ServiceChargeText + ")", _receipt.ServiceCharge.ToString("N"));
                }

                if (_receipt.Discount > 0)
                {
                    customText_value = string.IsNullOrWhiteSpace(customText.AddtionalDiscount) ? "Discount " : customText.AddtionalDiscount;
                    // The label follows the discount mode. Percentage shows DiscountText, and
                    // GrandTotalDiscount shows the request value with "%*". Any other mode prints
                    // no discount line even when Discount > 0.
                    switch (_receipt.DiscountRequest.Mode)
                    {
                        case DiscountType.Percentage:
                            _g.AddKeyValue(customText_value + "(" + _receipt.DiscountText + ")", "-" + _receipt.Discount.ToString("N"));
                            break;
                        case DiscountType.Manual:
                            _g.AddKeyValue(customText_value, "-" + _receipt.Discount.ToString("N"));
                            break;
                        case DiscountType.GrandTotalDiscount:
                            _g.AddKeyValue($"{customText_value} ({_receipt.DiscountRequest.Value}%*)", "-" + _receipt.Discount.ToString("N"));
                            break;
                        default:
                            break;
                    }
                }

                if (_receipt.CardCharge > 0)
                {
                    customText_value = string.IsNullOrWhiteSpace(customText.CardCharge) ? "Card Charge  " : customText.CardCharge;
                    _g.AddKeyValue(customText_value + _receipt.CardChargeText
                        , _receipt.CardCharge.ToString("N"));
                }

                // The sign of Vat is ignored: Before VAT is GrandTotal minus |Vat|. So GrandTotal
                // 107.00 with Vat 7.00 prints 100.00 and 7.00. The VAT line uses GeneralFont 1.5
                // points smaller.
                if (_receipt.Vat != 0)
                {
                    customText_value = string.IsNullOrWhiteSpace(customText.BeforeVat) ? "Before VAT  " : customText.BeforeVat;
                    _g.DrawLine();
                    _g.AddKeyValue(customText_value, (_receipt.GrandTotal - Math.Abs(_receipt.Vat)).ToString("N"));
                    var vatString = string.IsNullOrWhiteSpace(customText.Vat) ? "VAT  " : customText.Vat;
                    if (_receipt.VatValue != 0)
                    {
                        vatString += " ";
                        vatString += _receipt.VatValue + "%";
                    }
                    FontSet fontSet = AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont;

                    _g.AddKeyValue(vatString, Math.Abs(_receipt.Vat).ToString("N"), null, new Font(fontSet.FontFamily, fontSet.FontSize - 1.5f, FontStyle.Regular));
                }

                if (_receipt.Rounding != 0)
                {
                    _g.AddKeyValue("Rounding ", _receipt.Rounding.ToString("N"));
                }
                _g.DrawLine();
            }

            FontSet fontSet_grandtotal = AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont;
            customText_value = string.IsNullOrWhiteSpace(customText.GrandTotal) ? "Grand Total " : customText.GrandTotal;
            _g.MovePosition(5);
            // With rounding, the printed total is GrandTotal + Rounding, marked "(R)"; 99.98 +
            // 0.02 prints "*** 100.00".
            if (_receipt.Rounding != 0)
            {
                _g.AddKeyValue(customText_value + " (R)", "*** " + (_receipt.GrandTotal + _receipt.Rounding).ToString("N"), null, new Font(fontSet_grandtotal.FontFamily, fontSet_grandtotal.FontSize + 2, FontStyle.Bold));
            }
            else
            {
                _g.AddKeyValue(customText_value, "*** " + _receipt.GrandTotal.ToString("N"), null, new Font(fontSet_grandtotal.FontFamily, fontSet_grandtotal.FontSize + 2, FontStyle.Bold));
            }
            _g.DrawDoubleLine().NewLine(1);

            // Payment receipts add the received amount with its payment type, then the change,
            // both in GeneralFont size.
            if (Payment)
            {
                _g.MovePosition(-10);
                _g.AddKeyValue($"Received  ({_receipt.PaymentType})", _receipt.Received.ToString("N"), null, new Font(fontSet_grandtotal.FontFamily, fontSet_grandtotal.FontSize));
                _g.AddKeyValue("Change  ", _receipt.Change.ToString("N"), null, new Font(fontSet_grandtotal.FontFamily, fontSet_grandtotal.FontSize));
                _g.DrawLine().NewLine(1);
            }
        }

        /// <summary>
        /// Prints the note in italics, custom footer pairs and a second preview banner, then the
        /// shop footer split on '\n' into centred lines.
        /// </summary>
        internal void DrawFooter()
        {
            if (!string.IsNullOrEmpty(_receipt.Note))
            {
                _g.AddCommentItalic(_receipt.Note);
            }
            if (_receipt.CustomFooters != null)
            {
                _g.ConvertNameValues(_receipt.CustomFooters);
            }

            SetFooterFont();

            if (_receipt.IsPreview == true)
            {
                _g.AddTextCenter("**** PREVIEW ****");
            }

            _g.NewLine(1);

            var shopInformation = AppSettings<TorsadexSetting>.GetData().ShopInformation;
            if (!string.IsNullOrEmpty(shopInformation.Footer))
            {
                foreach (var itemFooter in shopInformation.Footer.Split('\n'))
                {
                    _g.AddTextCenter(itemFooter);
                }
            }
        }

        public override KitchenServiceBase Print()
        {
            // The drawer is kicked before the document is sent.
            if (_needOpenDrawer)
            {
                PrintHelper.OpenDrawer(_printer.Name);
            }
            using (PrintDocument pd = new PrintDocument())
            {
                // HasMorePages is never set, so this runs for a single page whose width is taken
                // from the page bounds.
                pd.PrintPage += (sender, args) =>
                {
                    SetPaperWidth(args.PageBounds.Width);
                    Draw(args.Graphics);
                };

                pd.EndPrint += (sender, args) =>
                {
                };

                // StandardPrintController sends the job without showing a progress dialog.
                pd.PrintController = new StandardPrintController();
                pd.PrinterSettings.PrinterName = _printer.Name;
                pd.Print();
            }
            return this;
        }
    }
}
