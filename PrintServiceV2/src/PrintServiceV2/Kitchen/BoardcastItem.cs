/*
 * Draws the header of a broadcast ticket: a drawing helper is built over the page graphics, then
 * the printer station, the current time and the order taker are written, followed by any custom
 * header name/value pairs and the receipt watermark. The printer, the queued receipts and the
 * print loop come from KitchenVoidService; only the page drawing is replaced here.
 * BoardcastItem_Print calls this Draw first and then adds its item list below.
 */
namespace PrintServiceV2
{
    using System;
    using System.Drawing;

    using PrintService.Model;

    using PrintServiceV2.Graphic;

    using PrinterLog;
    using System.Globalization;

    internal class BoardcastItem : KitchenVoidService
    {
        internal override void Draw(System.Drawing.Graphics graphics)
        {
            // Passes 0 as the width argument instead of the _paperWidth that
            // KitchenVoidService.Draw uses.
            this._g = new GenerateGraphic(graphics, 0);

            this.DrawHeader();

            // Add additional NameValue values
            if (this._currentReceipt.CustomHeaders != null)
            {
                this._g.ConvertNameValues(this._currentReceipt.CustomHeaders);
            }

            if (!String.IsNullOrEmpty(this._currentReceipt.WaterMark))
            {
                this._g.Watermark(this._currentReceipt.WaterMark);
            }
        }

        private void DrawHeader()
        {
            /* Attach Station name or TAGlooking for kitchen paper */
            this._g.SetFontSize(10);

            if (!String.IsNullOrEmpty(this._printer.Station))
            {
                // Index 99 prints the station alone; any other index adds the tag in parentheses,
                // so station Bar with tag DRINK gives "Printer : Bar (DRINK)".
                if (this._printer.Index != 99)
                    this._g.AddText(String.Format("Printer : {0} ({1})", this._printer.Station, this._printer.TagLooking));
                else
                    this._g.AddText(String.Format("Printer : {0}", this._printer.Station));
            }

            // This is the time of drawing, not the receipt date, and the en-GB culture keeps the
            // format independent of the machine locale.
            this._g.AddText("Date : " + DateTime.Now.ToString("dd/MM/yyyy H:mm:ss", new CultureInfo("en-GB")));

            if (!String.IsNullOrEmpty(this._currentReceipt.OrderTaker))
                this._g.AddText("By : " + this._currentReceipt.OrderTaker);
        }
    }
}
