/*
 * Splits a receipt into one kitchen ticket per matching item tag and prints each ticket on a
 * single printer. Compute scans order items for tags containing the printer's TagLooking text and
 * records each distinct tag in tagsFound. It then clones the receipt once per tag, keeping only
 * the items that carry that exact tag. Print walks _receiptList in that order, setting
 * _currentReceipt and count so the header can show the tag at the matching index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using PrintService;
using PrintService.Model;
using PrintServiceV2.Graphic;
using Receipt = PrintService.Model.Receipt;

namespace PrintServiceV2
{
    internal class KitchenAService: KitchenServiceBase
    {
        /// <summary>
        /// Index into tagsFound for the ticket being printed; it matches the ticket only because
        /// Compute filled _receiptList in the same tag order.
        /// </summary>
        private int count = 0;  // for display printer station name
        public override KitchenServiceBase Print()
        {
            count = 0;
            _receiptList.ForEach(receiptEach =>
            {
                // PrintPage fires inside pd.Print below, so the handler reads this field rather
                // than capturing the loop variable.
                this._currentReceipt = receiptEach;
                using (var pd = new PrintDocument())
                {
                    pd.PrintPage += (sender, args) =>
                    {
                        this. SetPaperWidth(args.PageBounds.Width);
                        Draw(args.Graphics);
                        // Watermark must come after Draw, because Draw replaces _g with a new
                        // GenerateGraphic for this page.
                        if (!string.IsNullOrEmpty(_currentReceipt.WaterMark))
                        {
                            _g.Watermark(_currentReceipt.WaterMark);
                        }
                    };

                    pd.EndPrint += (sender, args) =>
                    {
                    };
                    pd.PrintController = new StandardPrintController();
                    pd.PrinterSettings.PrinterName = _printer.Name;
                    MakeSound();
                    pd.Print();
                }
                count++;
            });
            return this;
        }

        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            _printer = printer;
            var tagsLooking = printer.TagLooking;
            Dictionary<string,bool> mapTags = new Dictionary<string, bool>();
            foreach (var lineOrder in receiptOriginal.OrderItems)
            {
                lineOrder.Tags.ForEach(x =>
                {
                    // Substring match: with TagLooking "Kitchen", tags "Kitchen Items" and
                    // "Kitchen Extra" both qualify and each becomes its own ticket; the dictionary
                    // only drops repeated tags.
                    if (x.Contains(tagsLooking))
                    {
                        if (!mapTags.ContainsKey(x))
                        {
                            mapTags.Add(x, true);
                        }
                    }
                });
            }
            // >>Load tags found 'Kitchen Items','Bar Itmes' from receipt
            tagsFound = new List<string>(mapTags.Keys);
            // Each found tag yields one ticket, and an item carrying two found tags appears on
            // both; if no tag matches, this call adds no ticket.
            tagsFound.ForEach(tagGrouped =>
            {
                
                // Clone original receipt with line header.
                var result = (Receipt)receiptOriginal.Clone();
                result.OrderItems.Clear();   // keep only line header.
                receiptOriginal.OrderItems.ForEach(lineOrder =>
                {
                    // Exact match here, unlike the substring test above, so the "Kitchen Items"
                    // ticket gets only items tagged exactly "Kitchen Items".
                    if (lineOrder.Tags.FirstOrDefault(x => x == tagGrouped) != null)
                    {
                        result.OrderItems.Add(lineOrder);
                    }
                });
                _receiptList.Add(result);
            });
            return this;
        }

        internal override void Draw(Graphics graphics)
        {
            _g = new GenerateGraphic(graphics, _paperWidth);
            this.DrawBlankLines();
            drawHeader();
            drawBody();
            drawFooter();
        }

        private void drawHeader()
        {
            this._g.SetFontSize(10);
            if ( ! string.IsNullOrEmpty(_printer.Station))
            {
                // Index 99 and 100 are the printers labelled Copy Items 1 and 2 in the printer
                // list screen; they show only the station, while the others also show this
                // ticket's tag.
                if (_printer.Index!=99 && _printer.Index!=100)
                {
                    _g.AddText("Printer : " + _printer.Station + " (" + tagsFound[count] + ")");
                }
                
                else
                    _g.AddText("Printer : " + _printer.Station);
            }

            // The fixed en-GB culture keeps the output in the form 05/Mar 14:30:00 whatever the
            // machine locale.
            var date = _currentReceipt.Date.ToString("dd/MMM HH:mm:ss", new System.Globalization.CultureInfo("en-GB"));


            this._g.AddText("Date : " + date + "                      "+_currentReceipt.NoOfJobs);
            if (!string.IsNullOrEmpty(_currentReceipt.CustomerCount))
                this._g.AddText("Customer : " + _currentReceipt.CustomerCount);
            if (!string.IsNullOrEmpty(_currentReceipt.OrderTaker))
                this._g.AddText("By : " + _currentReceipt.OrderTaker);

            if (_currentReceipt.CustomHeaders != null)
                _g.ConvertNameValues(_currentReceipt.CustomHeaders);

        }

        private void drawBody()
        {
            this._g.NewLine( 1);

            // Println >> Reference
            var fontset = AppSettings<TorsadexSetting>.GetData().Setting.TableFont;
            _g.SetFontSize(fontset);
            _g.AddTitle(_currentReceipt.Reference, null, new Font(fontset.FontFamily, fontset.FontSize));

            drawItems();
        }

        private void drawItems()
        {
            FontSet bodyfontset = AppSettings<TorsadexSetting>.GetData().Setting.KitchenFont;
            _g.SetFontSize(bodyfontset);

            if (!string.IsNullOrEmpty(_currentReceipt.Comments))
                this._g.AddText(_currentReceipt.Comments);

            // Divide line
            _g.DrawLine();
            this._g.MovePosition( 7);


            _currentReceipt.OrderItems.ForEach(itemline =>
            {
                // Prices are left out because _printKitchenLineWithPrice is false in the base
                // class and this class never sets it.
                _g.AddItemLine(itemline, _printKitchenLineWithPrice, false);
                this._g.MovePosition( 7);
                // add logs
                if (DoLog)
                {
                    PrinterLog.KitchenLog.AddLogs(_currentReceipt, itemline, _printer.Name);
                }
                 
            });
            // Divide line
            _g.DrawLine();
        }

        private void drawFooter()
        {
            // The footer font is set before the custom footers, so they do not keep the kitchen
            // body font used for the items.
            this.SetFooterFont();

            if (_currentReceipt.CustomFooters != null)
                _g.ConvertNameValues(_currentReceipt.CustomFooters);

        }
    }

}
