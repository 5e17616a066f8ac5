/*
 * Shared state and helpers for kitchen print jobs. A subclass's Compute fills _printer and the
 * receipts, Print drives a PrintDocument, and Draw lays out each page through _g. Helpers that use
 * _g only work after Draw has created it, and MakeSound requires _printer to be set.
 */
using System.Collections.Generic;
using System.Drawing;
using PrintService;
using PrintService.Model;
using PrintServiceV2.Graphic;

namespace PrintServiceV2
{
    public abstract class KitchenServiceBase
    {
       public bool BeepSound = true;
       public List<Receipt> _receiptList = new List<Receipt>();
       internal List<string> tagsFound = new List<string>();
       
        public GenerateGraphic _g;
        
        public PrinterInformation _printer;

        internal Receipt _currentReceipt;// for each clone of _receipt
        protected bool _printKitchenLineWithPrice = false;
        /// <summary>
        /// Default width, used until SetPaperWidth runs from a PrintPage handler.
        /// </summary>
        protected int _paperWidth = 189;
        private const int BASE_PAPER_REDUCE_RIGHT_MARGIN = 35;

        public bool DoLog { get; set; }

        /// <summary>
        /// Returns this so calls can be chained, e.g. SetDoLog(true).Compute(receipt,
        /// printer).Print().
        /// </summary>
        public KitchenServiceBase SetDoLog(bool isDolog)
        {
            this.DoLog = isDolog;
            return this;
        }

        public KitchenServiceBase SetBeep(bool isEnable)
        {
            this.BeepSound = isEnable;
            return this;
        }

        public abstract KitchenServiceBase Print();
        public abstract KitchenServiceBase Compute(Receipt receiptOriginal, PrinterInformation printer);
        internal abstract void Draw(Graphics graphics);

        public event AddLogHandeler handler;

        public void AssignLog()
        {
        }

        // Blank Lines
        internal void DrawBlankLines( int lines = 0)
        {
            this._g.NewLine(this._printer.BlankLines);
        }

        internal void SetFooterFont()
        {
            var fontset = AppSettings<TorsadexSetting>.GetData().Setting.FooterFont;
            this._g.SetFontSize(fontset);
        }

        internal void SetFont(FontSet fontset)
        {
           this._g.SetFontSize(fontset);
        }

        internal void SetPrinterInfo(PrinterInformation printer)
        {
            this._printer = printer;
        }
        internal void SnapshotFont()
        {
            _g.snapshotFont();
        }

        internal void RestoreFont()
        {
            _g.restoreFont();
        }

        /// <summary>
        /// Example: a page 280 wide with RightOffset 0 gives 280 + 0 - 35 = 245; with no printer
        /// set, the previous width is kept.
        /// </summary>
        protected void SetPaperWidth(int width)
        {
            if (_printer != null)
                _paperWidth = width + _printer.RightOffset - BASE_PAPER_REDUCE_RIGHT_MARGIN;
        }

        /// <summary>
        /// BeepSound is cleared after one sound, so later calls on the same instance stay silent
        /// unless SetBeep(true) turns it back on.
        /// </summary>
        public void MakeSound()
        {
            if (BeepSound && _printer.EnableSound)
            {
                PrintHelper.MakeSound(_printer.Name);
                BeepSound = false;
            }
        }
    }
}
