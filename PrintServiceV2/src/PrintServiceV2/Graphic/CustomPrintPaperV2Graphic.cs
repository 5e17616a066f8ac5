/*
 * Prints a CustomPrintPaper on a named printer. Compute stores the paper and the printer, and
 * Print then sends a one-page PrintDocument to that printer. In the page event, Draw renders the
 * two titles, then every header list, then every footer list. Compute(CustomPrintPaper, …) must be
 * called before Print, because Draw and Print read what it stored.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
using PrintService.Model;
using PrintServiceV2.Model;

namespace PrintServiceV2.Graphic
{
    public class CustomPrintPaperV2Graphic : KitchenServiceBase
    {
        /// <summary>
        /// Set only by the CustomPrintPaper overload of Compute and read by Draw during printing.
        /// </summary>
        private CustomPrintPaper customPrintPaperInstance;

        public override KitchenServiceBase Print()
        {


            using (PrintDocument printDoc = new PrintDocument())
            {
                printDoc.PrintPage += new PrintPageEventHandler((sender, args) =>
                {
                    // The width is stored before Draw so the GenerateGraphic below is built with
                    // the real page width. The handler never sets HasMorePages, so the job is
                    // always one page.
                    SetPaperWidth(args.PageBounds.Width);
                    Draw(args.Graphics);
                });
                printDoc.EndPrint += new PrintEventHandler((sender, args) =>
                {

                });
                // StandardPrintController prints without showing a progress dialog.
                printDoc.PrintController = new StandardPrintController();
                printDoc.PrinterSettings.PrinterName = this._printer.Name;
                printDoc.Print();
            }

            return this;
        }

        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            // The Receipt overload is not usable for this class, so callers must use the
            // CustomPrintPaper overload.
            throw new NotSupportedException();
        }

        public KitchenServiceBase Compute(CustomPrintPaper customPrintPaper, PrinterInformation printer)
        {
            this._printer = printer;
            this.customPrintPaperInstance = customPrintPaper;
            return this;
        }

        internal override void Draw(Graphics graphics)
        {

            // A fresh GenerateGraphic is made for each page's Graphics.
            _g = new GenerateGraphic(graphics, _paperWidth);

            _g.AddTitle(customPrintPaperInstance.Title1);
            _g.AddTitle(customPrintPaperInstance.Title2);
            

            // The outer header list must not be null. A null entry is skipped: return only leaves
            // the lambda for that entry.
            customPrintPaperInstance.CustomHeadersArrays.ForEach(cmdsLine =>
            {
                if(cmdsLine == null)
                {
                    return;
                }
                _g.ConvertNameValues(cmdsLine);
            });

            // Footers are drawn after all headers, in list order, with the same skipping of null
            // entries.
            customPrintPaperInstance.CustomFootersArrays.ForEach(cmdsLine =>
            {
                if (cmdsLine == null)
                {
                    return;
                }
                _g.ConvertNameValues(cmdsLine);
            });
             
        }
    }
}
