/*
 * Prints one kitchen ticket per unit of each ordered item. For every receipt in the inherited
 * receipt list, each order item is printed as many times as its quantity, and each copy is a
 * separate print job. Before each job, Print stores the current receipt, item and copy counter in
 * fields. The PrintPage handler's call to Draw reads those fields back, so they must be set before
 * pd.Print runs. Each ticket shows the receipt reference and date, the single item, any receipt
 * comments, a copy label and the order taker.
 */
using Microsoft.Win32;
using PrintService.Model;
using PrintServiceV2;
using PrintServiceV2.Graphic;
using System.Drawing;
using System.Media;

namespace PrintServiceV2.Graphic
{
    class KitchenCService : KitchenBService
    {
        private ReceiptItem _currentItem;

        /// <summary>
        /// Copy counter and copy total for the current item. Print resets both for each item, and
        /// Draw reads them for the "(index/maxQty)" label.
        /// </summary>
        private int index = 1;
        private double maxQty = 1;

        public KitchenCService()
        {
        }

        public override KitchenServiceBase Print()
        {

            // Loop for receipts sent
            this._receiptList.ForEach(receiptEach =>
            {
                // each receipt... printout
                this._currentReceipt = receiptEach;

                _currentReceipt.OrderItems.ForEach(item =>
                {
                    _currentItem = item;

                    index = 1;
                    maxQty = item.Quantity;


                    // For a quantity of 3 this runs three jobs, and index is 1, 2 and 3 when Draw
                    // runs, giving the labels (1/3), (2/3) and (3/3).
                    for (int i = 0; i < _currentItem.Quantity; i++)
                    {
                        using (var pd = new System.Drawing.Printing.PrintDocument())
                        {                               
                            pd.PrintPage += (object sender, System.Drawing.Printing.PrintPageEventArgs args) =>
                            {
                                SetPaperWidth(args.PageBounds.Width);
                                Draw(args.Graphics);
                            };
                            pd.EndPrint += (object sender, System.Drawing.Printing.PrintEventArgs args) =>
                            {
                            };

                            // StandardPrintController sends the job without showing a status
                            // dialog.
                            pd.PrintController = new System.Drawing.Printing.StandardPrintController();

                            pd.PrinterSettings.PrinterName = _printer.Name;
                            MakeSound();
                            pd.Print();
                        }

                        index = index + 1;
                    }


                });

            });

            return this;
        }

        internal override void Draw(System.Drawing.Graphics graphics)
        {
            _g = new GenerateGraphic(graphics, _paperWidth);

            DrawBlankLines(0);

            _g.SetFontSize(11);
            // The date is rendered with the en-GB culture whatever the machine's culture, so 5
            // March at 14:07:09 becomes "05/Mar 14:07:09".
            _g.AddKeyValueOnlyForTable_OneByOne(_currentReceipt.Reference, _currentReceipt.Date.ToString("dd/MMM HH:mm:ss", new System.Globalization.CultureInfo("en-GB"))); 

            var kitchenFont = AppSettings<TorsadexSetting>.GetData().Setting.KitchenFont;
            _g.SetFontSize(kitchenFont);
            _g.MovePosition(8);

            _g.AddItemLine(_currentItem,false, true);

            if (!string.IsNullOrEmpty(_currentReceipt.Comments))
                _g.AddText(_currentReceipt.Comments);

            _g.SetFontSize(9);
            string xPage = "";
            // When maxQty is below 1 the label stays empty and the line reads only " By : "
            // followed by the order taker.
            if (maxQty >= 1)
            {
                 xPage = string.Format("({0}/{1})",index , maxQty);
            }


            _g.AddTextRight(xPage + " By : " +_currentReceipt.OrderTaker);

         

            // One log entry is added per drawn page, with the receipt, this item and the printer
            // name.
            if (DoLog)
            {
                PrinterLog.KitchenLog.AddLogs(_currentReceipt, _currentItem, _printer.Name);
            }
        }
    }
}
