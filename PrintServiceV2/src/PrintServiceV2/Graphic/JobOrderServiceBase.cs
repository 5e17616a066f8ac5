/*
 * Prints a JobOrder as a kitchen ticket. Compute stores the order and the target printer. Print
 * then builds a PrintDocument for that printer's name, calls MakeSound, and prints. The page event
 * stores the page width and calls Draw. Draw lays out the page top to bottom: blank lines, a
 * printer line and custom headers 1–10 in the general font, then the table title and items in the
 * kitchen font, then custom footers 1–10 back in the general font. Every custom list and the item
 * list go through HelperDrawFromNameValues.
 */
using System;
using System.Drawing;
using PrintService.Model;
using System.Drawing.Printing;
using PrintServiceV2.Model;

namespace PrintServiceV2.Graphic
{
    class JobOrderServiceBase : KitchenServiceBase
    {
        /// <summary>
        /// Set by Compute(JobOrder, …) and read during Draw. Compute must run before Print.
        /// </summary>
        private JobOrder jobOrder;

        public override KitchenServiceBase Print()
        {
            using (PrintDocument printDoc = new PrintDocument())
            {
                printDoc.PrintPage += new PrintPageEventHandler((sender, args) =>
                {
                    SetPaperWidth(args.PageBounds.Width);
                    Draw(args.Graphics);
                });
                printDoc.EndPrint += new PrintEventHandler((sender, args) =>
                {

                });

                // StandardPrintController prints without a progress dialog. The empty EndPrint
                // handler above has no effect.
                printDoc.PrintController = new StandardPrintController();
                printDoc.PrinterSettings.PrinterName = _printer.Name;
                // Called before the document is sent to the printer.
                MakeSound();
                printDoc.Print();
            }

            return this;
        }

        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            // Only the JobOrder overload is supported.
            throw new NotSupportedException();
        }

        public KitchenServiceBase Compute(JobOrder jobOrder, PrinterInformation printer)
        {
            this.jobOrder = jobOrder;
            _printer = printer;

            return this;
        }

        internal override void Draw(Graphics graphics)
        {

            // Built fresh for each page, using the width stored by the page event.
            _g = new GenerateGraphic(graphics, _paperWidth);
            // The font sizes come from the application settings read through AppSettings.GetData.
            TorsadexSetting torsadexSetting = AppSettings<TorsadexSetting>.GetData();
            var generalFont = torsadexSetting.Setting.GeneralFont;

            _g.SetFontSize(generalFont);



            // The number of leading blank lines comes from the printer's own settings.
            DrawBlankLines(_printer.BlankLines);
            DrawPrinterInfo();
            DrawCustomHeaders();

            var kitchenFont = AppSettings<TorsadexSetting>.GetData().Setting.KitchenFont;
            // The kitchen font applies only to the table title and items, which are drawn between
            // this call and the reset below.
            _g.SetFontSize(kitchenFont);

            DrawItems();
            // Switched back so the footers are drawn in the general font and not at the kitchen
            // size.
            _g.SetFontSize(generalFont);
            DrawCustomFooters();




        }

        private void DrawPrinterInfo()
        {
            // Printers with no Station get no printer line.
            if (string.IsNullOrEmpty(_printer.Station))
            {
                return;
            }

            // For Index 99 and 100 only the station is shown. Other printers also show TagLooking;
            // for example, Station "Grill" with TagLooking "G1" at Index 3 gives "Printer : Grill
            // (G1)".
            if (_printer.Index != 99 && _printer.Index != 100)
            {
                _g.AddText("Printer : " + _printer.Station + " (" + _printer.TagLooking + ")");
            }
            else
            {
                _g.AddText("Printer : " + _printer.Station);
            }


        }

        private void DrawItems()
        {

            // The table name is the ticket's title, with a rule above and below the item block.
            _g.AddTitle(jobOrder.Table);
            _g.DrawLine();

            // Items use the same name/value commands as the custom headers, followed by one blank
            // line.
            new HelperDrawFromNameValues(_g, jobOrder.Items, true);

            _g.DrawLine();

        }

        private void DrawCustomHeaders()
        {
            // The lists are drawn in numeric order. Null lists are skipped by the helper and add
            // no spacing.
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders1, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders2, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders3, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders4, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders5, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders6, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders7, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders8, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders9, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomHeaders10, true);
        }



        private void DrawCustomFooters()
        {
            // Footers follow the same order and null handling as the headers.
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters1, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters2, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters3, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters4, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters5, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters6, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters7, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters8, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters9, true);
            new HelperDrawFromNameValues(_g, jobOrder.CustomFooters10, true);
        }

 
    }


}
