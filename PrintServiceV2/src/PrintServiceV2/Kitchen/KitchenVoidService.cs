/*
 * Builds and prints kitchen void tickets and is the base of the broadcast ticket classes. Compute
 * filters a clone of the receipt to the items whose tags contain the printer's TagLooking, or
 * keeps every item when AddAllItems is set, and queues the result in _receiptList. Print then
 * sends one print job per queued receipt. Draw lays out the header, the reference title and
 * comments, the items in a struck-out kitchen font, the custom footers and finally the watermark.
 * With AddAllItems, banners marking a cashier copy appear at both the top and the bottom.
 */
namespace PrintServiceV2
{
    using System;
    using System.Linq;

    using PrintService.Model;

    using PrintServiceV2.Graphic;
    using System.Drawing;
    using System.Globalization;

    internal class KitchenVoidService : KitchenServiceBase
    {
        /// <summary>
        /// Counts the receipts sent to print during the current Print call; reset to 0 at the start
        /// of each call.
        /// </summary>
        int count;
        private bool _addAllItems;

        /// <summary>
        /// When true, Compute keeps every item and queues the receipt even with no items, and Draw
        /// adds the cashier copy banners; it must be set before Compute to change the filtering.
        /// </summary>
        public bool AddAllItems
        {
            get { return this._addAllItems; }
            set { this._addAllItems = value; }
        }

        public override KitchenServiceBase Print()
        {
            count = 0;
            this._receiptList.ForEach(receiptEach =>
                {
                    this._currentReceipt = receiptEach;

                    using (var doc = new System.Drawing.Printing.PrintDocument())
                    {
                        doc.PrintPage += (sender, args) =>
                        {
                            this.SetPaperWidth(args.PageBounds.Width);
                            this.Draw(args.Graphics);
                        };

                        doc.EndPrint += (sender, args) =>
                        {
                        };

                        doc.PrintController = new System.Drawing.Printing.StandardPrintController();
                        doc.PrinterSettings.PrinterName = this._printer.Name;
                        this.MakeSound();
                        doc.Print();
                    }
                    count++;
                });
            return this;
        }


        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            this._printer = printer;
            var tagsLooking = printer.TagLooking;

            var returnReceipt = receiptOriginal.Clone() as Receipt;
            returnReceipt.OrderItems.Clear();

            receiptOriginal.OrderItems.ForEach(lineOrder =>
                {
                    bool found = false;
                    // Matching is a substring test, so tag "BAR-1" matches TagLooking "BAR", and
                    // an empty TagLooking matches any item that has at least one tag.
                    lineOrder.Tags.ForEach(tag =>
                        {
                            if (tag.Contains(tagsLooking))
                                found = true;
                        }); 

                    // Looking for only order line belong to the this printer
                    if (found || this.AddAllItems)
                    {
                        returnReceipt.OrderItems.Add(lineOrder);
                    }
                });

            // Sometime ,, all orderline in one tags
            // so we need to check count of order line just one or more.

            if (returnReceipt.OrderItems.Count >= 1 
                || this.AddAllItems)
            {
                // A receipt with no matching items is not queued, so that printer gets no ticket,
                // unless AddAllItems is set.
                this._receiptList.Add(returnReceipt);
            }

            return this;
        }


        internal override void Draw(System.Drawing.Graphics graphics)
        {
            this._g = new GenerateGraphic(graphics, this._paperWidth);
            this.DrawBlankLines(0);
            this.drawHeader();
            this.drawBody();
            this.drawFooter();

            // The watermark is drawn after all other content and is called even when WaterMark is
            // empty, unlike BoardcastItem.Draw, which checks it first.
            this._g.Watermark(this._currentReceipt.WaterMark);
        }

        private void drawHeader()
        {
            /* Attach Station name or TAGlooking for kitchen paper */          
            this._g.SetFontSize(10);

            if (this.AddAllItems)
            {
                this._g.AddTextCenter("***** Original Copy to Cashier ******");
                this._g.NewLine(2);
            }

            if (!String.IsNullOrEmpty(this._printer.Station))
            {
                // Same rule as the broadcast header: index 99 omits the tag in parentheses.
                if (this._printer.Index !=99)
                    this._g.AddText(String.Format("Printer : {0} ({1})", this._printer.Station, this._printer.TagLooking));
                else
                    this._g.AddText(String.Format("Printer : {0}", this._printer.Station));
            }
               
            this._g.AddText("Date : " + DateTime.Now.ToString("dd/MM/yyyy H:mm:ss", new CultureInfo("en-GB")));

            if (!String.IsNullOrEmpty(this._currentReceipt.OrderTaker))
                this._g.AddText("By : " + this._currentReceipt.OrderTaker);

            // Add additional NameValue values
            if (this._currentReceipt.CustomHeaders != null)
            {
                this._g.ConvertNameValues(this._currentReceipt.CustomHeaders);
            }
        }

        private void drawBody()
        {
            // Attach "Queue number" or "ReferenceId" or "Table number"
            this._g.AddTitle(this._currentReceipt.Reference);

            if (!String.IsNullOrEmpty(this._currentReceipt.Comments))
                this._g.AddText(this._currentReceipt.Comments);

            this._g.DrawLine();
            var fontSet = AppSettings<TorsadexSetting>.GetData().Setting.KitchenFont.Clone();
            // The strikeout is applied to the clone from Clone, and that clone is the font set
            // used for the item lines.
            fontSet.FontStyle = FontStyle.Strikeout;

            this._g.SetFontSize(fontSet);

            this._g.MovePosition(7);
            this._currentReceipt.OrderItems.ForEach(itemline =>
            {
                this._g.AddItemLine(itemline, false, false);
                this._g.MovePosition(7);
            });
            this._g.DrawLine();
        }

        private void drawFooter()
        {
            var fontSet = AppSettings<TorsadexSetting>.GetData().Setting.FooterFont;
            // Footer text uses the configured footer family and style, but the size is fixed at
            // 10.
            this._g.SetFontSize(new FontSet { FontSize = 10, FontFamily = fontSet.FontFamily, FontStyle = fontSet.FontStyle });

            // Add additional NameValue values
            if (this._currentReceipt.CustomFooters != null)
            {
                this._g.ConvertNameValues(this._currentReceipt.CustomFooters);
            }

            if (this.AddAllItems)
            {
                this._g.NewLine(2);
                this._g.AddTextCenter("***** Original Copy to Cashier ******");
            }
        }
    }
}
