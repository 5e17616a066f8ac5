/*
 * Writes kitchen print events to an NLog logger as single info lines, turning a receipt and item
 * into one record of action, reference, quantity, item, order taker and printer.
 */
using PrintService.Model;
using System;

namespace PrinterLog
{
    public class KitchenLog
    {
        static private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        public static void Start()
        {
            logger.Info("StartRun");
        }

        public static void AddLogs(string action, string refTable, double qty, string name, string byWho, string printerName)
        {
            logger.Info("{0} [{1}] {2} {3} {4} {5}", action, refTable, qty, name, "by:" + byWho, printerName);
        }

        public static void AddLogs(Receipt receipt, ReceiptItem item, string printerName = "NO-PRINTER")
        {
            string action = "Kitchen";
            if (receipt.IsVoid)
            {
                action = "Void";
            }
            // Checked after IsVoid, so a non-empty WaterMark replaces both "Kitchen" and "Void" as
            // the action.
            if (receipt.WaterMark != "")
            {
                action = receipt.WaterMark;
            }
            // Removing spaces from the reference and underscoring other names keeps each field one
            // space-free token in the line.
            AddLogs(action, receipt.Reference.Replace(" ", ""), item.Quantity, item.Name.Replace(" ", "_"), receipt.OrderTaker.Replace(" ", "_"), printerName.Replace(" ", "_"));
        }

        public static void CloseProgram()
        {
            logger.Info("CLOSE_PROGRAM");
        }
    }
}
