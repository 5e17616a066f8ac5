/*
 * Prints a Receipt by drawing six list sections, read by property name through reflection, in a
 * fixed order from top to bottom. Each section is a list of NameValue groups. Each group is drawn
 * by constructing a HelperDrawFromNameValues over the shared GenerateGraphic, with both space and
 * line flags off. The receipt and printer come only from the constructor, and Compute is not
 * supported.
 */
using PrintService.Model;
using PrintServiceV2;
using PrintServiceV2.Graphic;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace PrintServiceV2.Graphic
{
    class ReceiptV2_1 : KitchenServiceBase
    {
        private readonly Receipt receiptOriginal;
        private readonly PrinterInformation printer;

        public ReceiptV2_1(Receipt receiptOriginal, PrinterInformation printer)
        {
            this.receiptOriginal = receiptOriginal;
            this.printer = printer;
        }

        #region "Drawing"

        internal override void Draw(System.Drawing.Graphics graphics)
        {
            _g = new GenerateGraphic(graphics, _paperWidth);
            DrawCustomList("Tops");
            DrawCustomList("CustomHeaders");
            DrawCustomList("Items");
            DrawCustomList("Summary");
            DrawCustomList("CustomFooters");
            DrawCustomList("Bottoms");
        }
        private void DrawCustomList(string sectionName)
        {
            // GetProperty returns null when Receipt has no property with that name, so a wrong
            // section name throws here; a property of another type fails the cast below.
            var itemData = receiptOriginal.GetType().GetProperty(sectionName).GetValue(receiptOriginal);
            var listItem = (List<List<NameValue>>)itemData;

            const bool addSpace = false;
            const bool addLine = false;

            listItem.ForEach(section =>
            {
                printSection(section, addSpace, addLine);
            });
        }

        private void printSection(List<PrintService.Model.NameValue> section, bool addSpace, bool addLine)
        {
            // The helper is created only for its effect on _g; the new instance is discarded.
            new HelperDrawFromNameValues(_g, section, addSpace, addLine);
        }

        #endregion

        public override KitchenServiceBase Print()
        {
            using (PrintDocument printDoc = new PrintDocument())
            {
                printDoc.PrintPage += new PrintPageEventHandler((sender, args) =>
                {
                    SetPaperWidth(args.PageBounds.Width);
                    Draw(args.Graphics);
                });
                printDoc.PrintController = new StandardPrintController();
                // Uses the printer passed to the constructor, not the inherited _printer.
                printDoc.PrinterSettings.PrinterName = printer.Name;
                printDoc.Print();
            }

            return this;
        }

        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            throw new System.NotSupportedException();
        }
    }







}
