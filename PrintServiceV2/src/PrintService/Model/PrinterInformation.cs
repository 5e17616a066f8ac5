/*
 * One configured printer and the modes it may print in. The settings hold a list of these, and
 * Printers.TestAll skips any printer whose Name is empty.
 */
namespace PrintService.Model
{
    public enum Mode
    {
        This,
        Kitchen,
        CashierCopy,
        ThisAndKitchen,
        KitchenThisAndCashier,
        KitchenA,
        KitchenB,
        KitchenC,
        KitchenAB_PrinterMode,
        KitchenAC,
    }

    public class PrinterInformation
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string TagLooking { get; set; }
        public string Station { get; set; }
        public Mode Mode { get; set; }
        public int RightOffset { get; set; }
        public int BlankLines { get; set; }
        public bool EnableSound { get; set; }
    }
}
