/*
 * Prints a list of name/value commands on one printer; the printer list screen uses it for test
 * pages. Compute stores the commands and the printer. Print then builds a PrintDocument whose page
 * handler sizes the paper from the page bounds and hands the list to
 * GenerateGraphic.ConvertNameValues. The receipt-based Compute overload throws
 * NotSupportedException, so callers must use the list overload before Print.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using PrintService.Model;
using PrintServiceV2.Graphic;

namespace PrintServiceV2
{
    public class CustomCommand: KitchenServiceBase
    {
        private List<NameValue> _commands ;
        /// <summary>
        /// The beep comes first, and MakeSound reads _printer.EnableSound, so Compute must have
        /// stored a printer before Print is called.
        /// </summary>
        public override  KitchenServiceBase Print()
        {
            MakeSound();
            using (var pd = new PrintDocument())
            {
                pd.PrintPage += (sender, args) =>
                {
                    SetPaperWidth(args.PageBounds.Width);
                    Draw(args.Graphics);
                };

                pd.EndPrint += (sender, args) =>
                {
                };
                pd.PrintController = new StandardPrintController();
                pd.PrinterSettings.PrinterName = _printer.Name;
                pd.Print();
            }

            return this;
        }

        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            throw new System.NotSupportedException();
        }

        public KitchenServiceBase Compute(List<NameValue> listCommand, PrinterInformation printer)
        {
            _printer = printer;
            _commands = listCommand;
            return this;
        }

        internal override void Draw(Graphics graphics)
        {
            _g = new GenerateGraphic(graphics,_paperWidth);

            _g.ConvertNameValues(_commands);
        }
    }
}
