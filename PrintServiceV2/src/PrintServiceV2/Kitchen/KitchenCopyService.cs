/*
 * Prints a priced copy of a whole receipt with a totals block under the items. Compute stores the
 * receipt without any tag filter and sets _printKitchenLineWithPrice. Print then sends one job per
 * stored receipt; its page handler draws the inherited kitchen layout and then calls
 * ExtendBottomPaper. ExtendBottomPaper appends the subtotal, service, VAT, grand total and an
 * accumulated grand total. The subtotal is worked out once per receipt before the job and passed
 * in.
 */
namespace PrintServiceV2
{
    using System.Linq;

    using PrintService.Model;

    using Color = System.Drawing.Color;
    using FontStyle = System.Drawing.FontStyle;    

    internal class KitchenCopyService : KitchenAService
    {
        public override KitchenServiceBase Print()
        {
            this._receiptList.ForEach(receiptEach =>
                {
                    this._currentReceipt = receiptEach;
                    // Price times quantity summed over all items; the quantity is cast to decimal
                    // so it can be multiplied by the decimal price.
                    var sumSubTotal = this._currentReceipt.OrderItems.Sum(x => x.Price * (decimal)x.Quantity);

                    using (var doc = new System.Drawing.Printing.PrintDocument())
                    {
                        doc.PrintPage += (sender, args) =>
                        {
                            this.SetPaperWidth(args.PageBounds.Width);
                            this.Draw(args.Graphics);
                            // Runs after Draw in the same page handler, so the totals come after
                            // the drawn items and go through the same _g helper.
                            this.ExtendBottomPaper (receiptEach, sumSubTotal);
                        };

                        doc.EndPrint += (sender, args) =>
                        {
                        };

                        doc.PrintController = new System.Drawing.Printing.StandardPrintController();
                        doc.PrinterSettings.PrinterName = this._printer.Name;
                        this.MakeSound();
                        doc.Print();
                    }
                });
            return this;
        }


        /// <summary>
        /// Each call appends the receipt as given; no tag filtering happens here, so every item of
        /// the receipt is printed.
        /// </summary>
        public override KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer)
        {
            _printer = printer;
            _printKitchenLineWithPrice = true;
            _receiptList.Add(receiptOriginal);
            return this;
        }

        
        /// <summary>
        /// Uses the printer's station name as the watermark, or the word COPY when the station is
        /// empty.
        /// </summary>
        private void ExtendBottomPaper(Receipt receiptEach, decimal sumSubTotal)
        {
            /* Print some messages */
            string watermarkMessage = string.IsNullOrEmpty(this._printer.Station) ? "COPY" : this._printer.Station;
            this._g.Watermark(watermarkMessage);
            this._g.NewLine(1);

            var fontSet = AppSettings<TorsadexSetting>.GetData().Setting.GeneralFont;
            this._g.SetFontSize(fontSet);
            this._g.AddText("SubTotal : " + sumSubTotal.ToString("N"), null, new System.Drawing.Font (fontSet.FontFamily, fontSet.FontSize, fontSet.FontStyle));

            // Same sum as sumSubTotal, computed again from _currentReceipt, which Print set to the
            // same receipt.
            var sumSum = this._currentReceipt.OrderItems.Sum(x => x.Price * (decimal)x.Quantity);
            // Example: items totalling 1,000 with ServiceValue 10 and VatValue 7 under
            // VatType.OrderLine give service 100, subtotal with service 1,100, VAT 77 and grand
            // total 1,177.
            var service = (this._currentReceipt.ServiceValue * sumSum) / 100;
            var subTotalService = sumSum + service;
            var vat = 0m;

            // Hide vat with condition
            if (this._currentReceipt.VatMode == VatType.OrderLine)
                vat = (subTotalService * this._currentReceipt.VatValue) / 100;

            // The service line appears only when service is non-zero, and the VAT line only when
            // VAT is positive.
            if (service != 0)
                this._g.AddText("Service : " + service.ToString("N"), null, new System.Drawing.Font(fontSet.FontFamily, fontSet.FontSize, fontSet.FontStyle));

            if (vat > 0)
            {
                this._g.AddText("Vat : " + vat.ToString("N"), null, new System.Drawing.Font(fontSet.FontFamily, fontSet.FontSize, fontSet.FontStyle));
                subTotalService += vat;
            }

            // GrandTotal is printed only when service or VAT has changed the total from the plain
            // item sum.
            if (sumSum != subTotalService)
            {
                this._g.AddText("GrandTotal : " + subTotalService.ToString("N"), null, new System.Drawing.Font(fontSet.FontFamily, fontSet.FontSize, fontSet.FontStyle));
            }

            this._g.DrawLine();
            // When AccumulateGrandTotal is 0 the line shows this receipt's total alone; any other
            // value adds PreviousGrandTotal to it.
            if (this._currentReceipt.AccumulateGrandTotal == 0)
            {
                this._g.AddText("Accumulate GrandTotal : " + subTotalService.ToString("N"), null, new System.Drawing.Font(fontSet.FontFamily, fontSet.FontSize, fontSet.FontStyle));
            }
            else
            {
                this._g.AddText("Accumulate GrandTotal : " + (subTotalService + this._currentReceipt.PreviousGrandTotal).ToString("N"), null, new System.Drawing.Font(fontSet.FontFamily, fontSet.FontSize, fontSet.FontStyle));
            }
            
            this._g.NewLine(1);

            this.SetFooterFont();
                

            this._g.AddTextCenter("****  Copy all items  ****");
        }
    }
}
