/*
 * Renders a ReceiptV3 onto a printed page and sends it to the printer named by the inherited
 * _printer. Print attaches a PrintPage handler that stores the page width and calls Draw. Draw
 * creates a GenerateGraphic for that page and calls the private Draw helpers in a fixed order,
 * from the header logo down to the footer picture. Fonts, shop name, headers and footer text are
 * looked up in AppSettings<TorsadexSetting> each time they are drawn. Receipt-specific titles,
 * order items, summaries, grand total and the ten custom header and footer lists come from the
 * stored receipt.
 */
using PrintServiceV2.Model;
using PrintServiceV2.Graphic;
using System;
using System.Drawing;
using System.IO;

namespace PrintServiceV2.Graphic
{
    public class ReceiptV3Service_Preview : KitchenServiceBase
    {

        private Model.ReceiptV3 receipt;
        /// <summary>
        /// Set only at the start of Draw; every drawing helper below writes through it.
        /// </summary>
        private GenerateGraphic _g;

        public Image Logo { get; set; }

        public Image FooterPicture { get; set; }


        /// <summary>
        /// A null or empty path leaves the matching image null; otherwise the file's image is
        /// copied into a new Bitmap.
        /// </summary>
        public ReceiptV3Service_Preview(string logoPath, string footerPath,ReceiptV3 receipt)
        {
            this.receipt = receipt;
            try
            {
                if (logoPath == null || logoPath == "")
                {
                    Logo = null;
                }
                else { 
                    using (FileStream fs = new FileStream(logoPath, FileMode.Open, FileAccess.Read))
                    {
                        // The copy is kept because an image from Image.FromStream depends on its
                        // stream, which the using block closes here.
                        Logo = new Bitmap(Image.FromStream(fs));
                    }
                }

                if (footerPath == null || footerPath == "")
                {
                    FooterPicture = null;
                }
                else
                {
                    using (FileStream fs = new FileStream(footerPath, FileMode.Open, FileAccess.Read))
                    {
                        FooterPicture = new Bitmap(Image.FromStream(fs));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception sets FooterPicture to null and stops further loading. Logo keeps a
                // value already loaded, or stays null if its own load threw.
                FooterPicture = null;
            }
        }

        /// <summary>
        /// Without paths, both images stay null unless the public properties are set later.
        /// </summary>
        public ReceiptV3Service_Preview(ReceiptV3 receipt)
        {
            this.receipt = receipt;
        }

        #region "Drawing"

        internal override void Draw(System.Drawing.Graphics graphics)
        {
            _g = new GenerateGraphic(graphics, _paperWidth);


            DrawHeaderLogo();
            DrawHeader();

            // The general font applies to titles and custom headers until DrawBody sets the table
            // font.
            var generalFont = AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont;
            _g.SetFontSize(generalFont);
            DrawTitle();
            DrawCustomHeaders();
            DrawBody();

            DrawSummary1();
            DrawSummary2();
            DrawGrandTotal();

            DrawCustomFooters();
            DrawFooter();

            DrawFooterPicture();
        }

        private void DrawFooter()
        {
            _g.NewLine(1);
            var footerFont = AppSettings<TorsadexSetting>.GetData().Setting.FooterFont;
            _g.SetFontSize(footerFont);

            var shopInfo = AppSettings<TorsadexSetting>.GetData().ShopInformation;
            if (!string.IsNullOrEmpty(shopInfo.Footer))
            {
                // The footer setting may hold several lines separated by '\n', each centered
                // separately.
                string[] strSplit = shopInfo.Footer.Split('\n');
                foreach (var item in strSplit)
                {
                    _g.AddTextCenter(item);

                }
            }
        }

        private void DrawHeader()
        {
            var shopInfo = AppSettings<TorsadexSetting>.GetData().ShopInformation;
            if (!string.IsNullOrEmpty(shopInfo.ShopName))
            {
                var shopNameFont = AppSettings<TorsadexSetting>.GetData().Setting.ShopNameFont;
                _g.SetFontSize(shopNameFont);
                _g.AddTextCenter(shopInfo.ShopName);
            }



            // This size only lasts when neither Header1 nor Header2 is set; each of them replaces
            // it with its own configured font.
            _g.SetFontSize(7);


            if (!string.IsNullOrEmpty(shopInfo.Header1))
            {
                var header1Font = AppSettings<TorsadexSetting>.GetData().Setting.Header1Font;
                _g.SetFontSize(header1Font);

                string[] header1Split = shopInfo.Header1.Split('\n');
                foreach (var item in header1Split)
                {
                    _g.AddTextCenter(item);
                }

            }

            if (!string.IsNullOrEmpty(shopInfo.Header2))
            {
                var header2Font = AppSettings<TorsadexSetting>.GetData().Setting.Header2Font;
                _g.SetFontSize(header2Font);
                string[] header2Split = shopInfo.Header2.Split('\n');

                // Separates the Header2 block from whatever was drawn above it.
                _g.NewLine(1);

                foreach (var item in header2Split)
                {
                    _g.AddTextCenter(item);
                }

            }

            // A trailing blank line always ends the shop header, even when all shop fields are
            // empty.
            _g.NewLine(1);
        }

        private void DrawTitle()
        {
            if (!string.IsNullOrEmpty(receipt.Title1))
            {
                _g.AddTitle(receipt.Title1);
                _g.NewLine(1);
            }

            if (!string.IsNullOrEmpty(receipt.Title2))
            {
                _g.AddTitle(receipt.Title2);
                _g.NewLine(1);
            }

            // This final advance runs even with both titles empty, leaving a gap before the custom
            // headers.
            _g.NewLine(1);

        }

        private void DrawBody()
        {
            _g.SetFontSize(AppSettings<TorsadexSetting>.GetData().Setting.TableFont);
            var tableFont = AppSettings<TorsadexSetting>.GetData().Setting.TableFont;
            if (!string.IsNullOrEmpty(receipt.Table))
            {
                // The caption Font is built from the table font's family and size and disposed
                // once the caption is drawn; AddTitle's result is chained to add a line advance.
                using (var font = new Font(tableFont.FontFamily, tableFont.FontSize))
                    _g.AddTitle(receipt.Table, null, font).NewLine(1);
            }

            _g.SetFontSize(AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont);
            _g.NewLine(-1);
            _g.DrawLine();

            // Order items sit between two single rules, drawn with both flags false.
            new HelperDrawFromNameValues(_g, receipt.OrderItems, false, false);
            _g.DrawLine();

        }



        private void DrawSummary1()
        {

            // An empty list skips this summary; a null Summary1 would throw when Count is read.
            if (receipt.Summary1.Count == 0)
                return;


            new HelperDrawFromNameValues(_g, receipt.Summary1, false, true);
        }

        private void DrawSummary2()
        {
            if (receipt.Summary2.Count == 0)
                return;
            // Summary2 is drawn after Summary1, with the same flags.
            new HelperDrawFromNameValues(_g, receipt.Summary2, false, true);
        }


        private void DrawGrandTotal()
        {
            if (receipt.GrandTotal != null)
            {
                var generalFont = AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont;
                _g.MovePosition(5);
                // "N" gives culture-specific grouping and two decimals, so 1234.5 prints as "***
                // 1,234.50" under en-US, in bold two points larger than the general font.
                _g.AddKeyValue("Grand Total ", "*** " + receipt.GrandTotal.Value.ToString("N"), null,
                    new Font(generalFont.FontFamily, generalFont.FontSize + 2, FontStyle.Bold));

                _g.DrawDoubleLine().NewLine(1);

            }
        }


        private void DrawCustomHeaders()
        {
            // All ten header lists are drawn in fixed numeric order, each with true as the third
            // argument.
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders1, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders2, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders3, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders4, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders5, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders6, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders7, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders8, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders9, true);
            new HelperDrawFromNameValues(_g, receipt.CustomHeaders10, true);
        }

        private void DrawCustomFooters()
        {
            // The footer lists follow the same order and flag as the header lists.
            new HelperDrawFromNameValues(_g, receipt.CustomFooters1, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters2, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters3, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters4, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters5, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters6, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters7, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters8, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters9, true);
            new HelperDrawFromNameValues(_g, receipt.CustomFooters10, true);
        }
        private void DrawHeaderLogo()
        {
            if (Logo != null)
            {
                // The logo is followed by one line advance before the shop header.
                _g.AddPicture(Logo);
                _g.NewLine(1);
            }
                
        }
        /// <summary>
        /// This is internal, but _g is only assigned in Draw, so it must run after Draw has created
        /// the page's GenerateGraphic.
        /// </summary>
        internal void DrawFooterPicture()
        {
            if (FooterPicture != null)
            {
                _g.NewLine(1);
                _g.AddPicture(FooterPicture);
                    _g.NewLine(1);
            }
        }


        #endregion

        /// <summary>
        /// Not supported; the receipt is supplied through the constructors.
        /// </summary>
        public override KitchenServiceBase Compute(PrintService.Model.Receipt receiptOriginal, PrintService.Model.PrinterInformation printer)
        {
            throw new NotSupportedException();
        }

        public override KitchenServiceBase Print()
        {
            using (var pd = new System.Drawing.Printing.PrintDocument())
            {

                pd.PrintPage += (object sender, System.Drawing.Printing.PrintPageEventArgs args) =>
                {
                    // The width is stored first so that Draw builds its GenerateGraphic for this
                    // page's width.
                    SetPaperWidth(args.PageBounds.Width);
                    Draw(args.Graphics);
                };


                pd.EndPrint += (object sender, System.Drawing.Printing.PrintEventArgs args) =>
                {
                };


                pd.PrintController = new System.Drawing.Printing.StandardPrintController();


                // _printer is inherited and not assigned by either constructor here, so it must be
                // set before Print runs.
                pd.PrinterSettings.PrinterName = _printer.Name;
                pd.Print();
            }

            return this;

        }
    }
}
