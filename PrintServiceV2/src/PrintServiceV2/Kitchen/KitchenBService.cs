/*
 * Prints one kitchen slip per order item instead of one per receipt. Print walks every receipt and
 * item, and remembers the latest set header item (MajorSet non-zero, MinorSet zero) in
 * _lastMajorSetItem without printing it. Every other item goes into _currentItem and gets its own
 * print job, whose page handler calls Draw. Draw reads both fields, so they must be set before
 * doc.Print runs. A plain item, with both set numbers zero, clears the remembered header.
 */
namespace PrintServiceV2
{
    using System;
    using System.Drawing;
    using System.Globalization;

    using PrintService.Model;

    using PrintServiceV2.Graphic;

    using PrinterLog;

    internal class KitchenBService : KitchenAService
    {
        /// <summary>
        /// Item for the slip being printed; Print sets it just before each job and Draw reads it.
        /// </summary>
        ReceiptItem _currentItem;
        /// <summary>
        /// Set header that later set members are printed under; null when the last plain item
        /// cleared it.
        /// </summary>
        ReceiptItem _lastMajorSetItem;

        public override KitchenServiceBase Print()
        {
            this._receiptList.ForEach(
                receiptEach =>
                    {
                        this._currentReceipt = receiptEach;
                        this._currentReceipt.OrderItems.ForEach(
                            item =>
                                {
                                    // Example: for A(0,0), S(1,0), x(1,1), y(1,2), B(0,0), A
                                    // prints alone, S is only remembered, x and y print under S's
                                    // name, and B clears S and prints alone.
                                    if (item.MajorSet == 0 && item.MinorSet == 0)
                                        this._lastMajorSetItem = null;

                                    if (item.MajorSet != 0 && item.MinorSet == 0)
                                    {
                                        this._lastMajorSetItem = item;
                                        // This return only moves the ForEach on to the next item,
                                        // so a set header never gets a slip of its own.
                                        return;
                                    }

                                    this._currentItem = item;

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
                                        // Each item slip makes its own sound and sends its own
                                        // print job.
                                        this.MakeSound();
                                        doc.Print();
                                    }
                                });
                    });
            return this;
        }


        internal override void Draw(Graphics graphics)
        {
            this._g = new GenerateGraphic(graphics, this._paperWidth);
            this.DrawBlankLines(0);

            this._g.SetFontSize(11);
            // Size 11 key/value line with the reference and the receipt date as day, abbreviated
            // month and 24-hour time; the last two arguments are null.
            this._g.AddKeyValueOnlyForTable_OneByOne(this._currentReceipt.Reference, this._currentReceipt.Date.ToString("dd/MMM HH:mm:ss", new CultureInfo("en-GB")), null, null);

            /* Set Order Font */
            var fontSet = AppSettings<TorsadexSetting>.GetData().Setting.KitchenFont;
            this._g.SetFontSize(fontSet);
            
            this._g.MovePosition(8);

            if (this._lastMajorSetItem!=null)
            {
                var cloneItem = (ReceiptItem)this._currentItem.Clone();
                var baseMainMenu = this._lastMajorSetItem.Name + "\n ";
                // Example: header "Set A" with quantity 2 and member "Coke" with quantity 1 gives
                // the name "Set A", a newline, then " 1 Coke", and a shown quantity of 2, or 0
                // when IsHideQtyComboSet is true.
                var replaceMenuItemName = cloneItem.Quantity + " " + cloneItem.Name;
                cloneItem.Name = baseMainMenu + replaceMenuItemName;

                if (this._currentReceipt.IsHideQtyComboSet)
                    cloneItem.Quantity = 0;
                else
                    cloneItem.Quantity = this._lastMajorSetItem.Quantity;
             
                // The member takes the header's comments in place of its own; the header's
                // toppings are appended on an indented new line.
                cloneItem.Comments = this._lastMajorSetItem.Comments;
                if (!String.IsNullOrEmpty(this._lastMajorSetItem.ToppingList))
                    cloneItem.Name = cloneItem.Name + "\n         " + this._lastMajorSetItem.ToppingList;

                this._g.AddItemLine(cloneItem, false, false);
            }
            else
            {
                this._g.AddItemLine(this._currentItem, false, false);
            }

            if (!String.IsNullOrEmpty(this._currentReceipt.Comments))
                //Add additional receipt's comments
                this._g.AddText(this._currentReceipt.Comments);

            this._g.SetFontSize(9);
            this._g.AddTextRight("By : " + this._currentReceipt.OrderTaker);

            // When DoLog is set, one log entry is written per printed slip, keyed by receipt, item
            // and printer name.
            if (DoLog)
            {
                KitchenLog.AddLogs(this._currentReceipt, this._currentItem, this._printer.Name);
            }
        }
    }
}
