/*
 * Extends the broadcast ticket so that, after the inherited header, custom headers and watermark,
 * the receipt's order items are listed in a struck-out kitchen font between two rules.
 */
namespace PrintServiceV2
{
    using PrintService.Model;

    using PrintServiceV2.Graphic;

    using PrinterLog;
    using System.Drawing;

    internal class BoardcastItem_Print : BoardcastItem
    {
        internal override void Draw(System.Drawing.Graphics graphics)
        {
            base.Draw(graphics);
            this.DrawBodyItem();
        }

        private void DrawBodyItem()
        {
            this._g.DrawLine();

            var fontSet = AppSettings<TorsadexSetting>.GetData().Setting.KitchenFont.Clone();
            // Strikeout is set on the clone returned by Clone, and that clone is what SetFontSize
            // receives.
            fontSet.FontStyle = FontStyle.Strikeout;

            this._g.SetFontSize(fontSet);

            // The same 7-unit move comes before the first item and after every item, so the gaps
            // are even.
            this._g.MovePosition(7);
            this._currentReceipt.OrderItems.ForEach(itemline =>
            {
                this._g.AddItemLine(itemline, false, false);
                this._g.MovePosition(7);
            });
            this._g.DrawLine();
        }
    }
}
