/*
 * Web API actions that turn posted receipts and name/value lists into printed slips. Each request
 * goes either to the cashier printer at index 0 or to every configured printer. Almost every print
 * action runs inside the shared PrintHelper.PrinterLock, so concurrent requests print one after
 * another instead of interleaving on a device. Actions that carry a UniqueId first ask PrintHelper
 * whether that id was already printed and return silently if so; they record the id only after
 * printing finishes. A fresh service object is built for each request and printer, filled by
 * Compute and sent by Print.
 */
using PrintService.Model;
using PrintServiceV2.Graphic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Cors;


namespace PrintServiceV2.Controller
{
    /// <summary>
    /// Browser origins allowed to call these actions cross-site; any header and any method is
    /// accepted from them.
    /// </summary>
    [EnableCors(
        origins: "http://localhost:45820, http://demo.posvendor.example, http://app.posvendor.example, https://app.posvendor.example",
        headers: "*",
        methods: "*")]
    public class CommandController : ApiController
    {
        public CommandController() : base()
        {
        }

        /// <summary>
        /// Prints the posted name/value list on every named printer except index 99, using one
        /// CustomCommand per printer. There is no UniqueId check, so a repeated post prints again.
        /// </summary>
        [HttpPost]
        public void Boardcast(List<NameValue> keyValueList)
        {
            lock (PrintHelper.PrinterLock)
            {
                foreach (var printer in Printers.List)
                {
                    if (printer.Name != null && printer.Name != "" && printer.Index != 99)
                    {
                        new CustomCommand()
                            .Compute(keyValueList, printer)
                            .Print();
                    }
                }
            }
        }

        /// <summary>
        /// This controller derives from ApiController rather than BaseApi, so it carries its own
        /// copy of the drawer action. It uses the printer at index 0 and takes no printer lock.
        /// </summary>
        [HttpPost]
        public void OpenDrawer()
        {
            PrinterInformation printer = Printers.List[0];
            if (!string.IsNullOrEmpty(printer.Name))
            {
                PrintHelper.OpenDrawer(printer.Name);
            }
        }

        /// <summary>
        /// Only the values are used; keys are ignored. They are joined with Environment.NewLine and
        /// handed to MessageService, so nothing is printed and no lock is taken.
        /// </summary>
        [HttpPost]
        public void Message(List<NameValue> keyValueList)
        {
            MessageService.SetMessage(string.Join(Environment.NewLine, keyValueList.Select(x => x.Value)));
        }

        /// <summary>
        /// Prints the receipt on the printer at index 0 with Payment left false, so no title or
        /// received/change lines appear. The logo and footer image paths are re-read from settings
        /// on every call.
        /// </summary>
        [HttpPost]
        public void PrintPreview(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                // A receipt whose UniqueId is already recorded is dropped without printing. The
                // check sits inside the lock, so two identical requests cannot both pass it before
                // either one records the id.
                if (PrintHelper.GetPrintedUniqueId(receipt.UniqueId))
                {
                    return;
                }

                PrinterInformation receiptPrinter = Printers.List[0];
                
                string logo = AppSettings<TorsadexSetting>.GetData().ShopInformation.LogoPath;
                string footerpic = AppSettings<TorsadexSetting>.GetData().ShopInformation.FooterPicturePath;
                
                PrintServiceV2.Graphic.ReceiptService receiptService = new PrintServiceV2.Graphic.ReceiptService(logo, footerpic);
                receiptService.Compute(receipt, receiptPrinter).Print();

                // The id is recorded only after Print returns. If printing throws, the id stays
                // unrecorded and a retry can print it.
                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        /// <summary>
        /// Same flow as PrintPreview, but Payment is set, which adds the receipt title and the
        /// received/change lines.
        /// </summary>
        [HttpPost]
        public void PrintPayment(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                if (PrintHelper.GetPrintedUniqueId(receipt.UniqueId))
                {
                    return;
                }
                PrinterInformation receiptPrinter = Printers.List[0];

                string logo = AppSettings<TorsadexSetting>.GetData().ShopInformation.LogoPath;
                string footerpic = AppSettings<TorsadexSetting>.GetData().ShopInformation.FooterPicturePath;

                var p = new PrintServiceV2.Graphic.ReceiptService(logo, footerpic);
                p.Payment = true;
                p.Compute(receipt, receiptPrinter).Print();

                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        /// <summary>
        /// Same steps as PrintPreview.
        /// </summary>
        [HttpPost]
        public void PrintPreviewV2_1(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                if (PrintHelper.GetPrintedUniqueId(receipt.UniqueId))
                {
                    return;
                }

                PrinterInformation receiptPrinter = Printers.List[0];
                string logo = AppSettings<TorsadexSetting>.GetData().ShopInformation.LogoPath;
                string footerpic = AppSettings<TorsadexSetting>.GetData().ShopInformation.FooterPicturePath;
                
                PrintServiceV2.Graphic.ReceiptService receiptService = new PrintServiceV2.Graphic.ReceiptService(logo, footerpic);
                receiptService.Compute(receipt, receiptPrinter).Print();

                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        /// <summary>
        /// Same steps as PrintPayment.
        /// </summary>
        [HttpPost]
        public void PrintPaymentV2_1(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                if (PrintHelper.GetPrintedUniqueId(receipt.UniqueId))
                {
                    return;
                }
                PrinterInformation receiptPrinter = Printers.List[0];

                string logo = AppSettings<TorsadexSetting>.GetData().ShopInformation.LogoPath;
                string footerpic = AppSettings<TorsadexSetting>.GetData().ShopInformation.FooterPicturePath;

                var p = new PrintServiceV2.Graphic.ReceiptService(logo, footerpic);
                p.Payment = true;
                p.Compute(receipt, receiptPrinter).Print();
                
                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        [HttpPost]
        public void PrintKitchen(Receipt receipt)
        {
            // Void receipts return before the lock and are not recorded, so a later non-void post
            // with the same id still prints.
            if (receipt.IsVoid) { return; }

            lock (PrintHelper.PrinterLock)
            {
                if (PrintHelper.GetPrintedUniqueId(receipt.UniqueId))
                {
                    return;
                }

                // Each named printer gets slips in priority order. Printers 99 and 100 get a
                // kitchen copy on a first print. Otherwise every printer gets KitchenA on a table
                // move, and in all other cases the printer's Mode decides the slips.
                foreach (var printer in Printers.List)
                {
                    if (printer.Name != null && printer.Name != "")
                    {
                        // On a reprint, printers 99 and 100 skip the copy and fall through to the
                        // move-table and Mode handling below, like any other printer.
                        if (printer.Index == 99 || printer.Index == 100)
                        {
                            if (receipt.IsReprint == false)
                            {
                                new KitchenCopyService()
                                    .Compute(receipt, printer)
                                    .Print();
                                continue;
                            }
                        }

                        // A table move overrides Mode: each printer that reaches this point prints
                        // only a logged KitchenA slip.
                        if (receipt.IsMoveTable)
                        {
                            new KitchenAService()
                                .Compute(receipt, printer)
                                .SetDoLog(true)
                                .Print();
                            continue;
                        }
                        // Combined modes print two slips, and the second one has logging and beep
                        // turned off. Modes not listed here print nothing.
                        switch (printer.Mode)
                        {
                            case PrintService.Model.Mode.KitchenA:
                                new KitchenAService()
                                    .Compute(receipt, printer)
                                    .SetDoLog(true)
                                    .Print();
                                break;
                            case PrintService.Model.Mode.KitchenAB_PrinterMode:
                                new KitchenAService()
                                    .Compute(receipt, printer)
                                    .SetDoLog(true)
                                    .Print();
                                new KitchenBService()
                                    .Compute(receipt, printer)
                                    .SetDoLog(false)
                                    .SetBeep(false)
                                    .Print();
                                break;
                            case PrintService.Model.Mode.KitchenB:
                                new KitchenBService()
                                    .Compute(receipt, printer)
                                    .SetDoLog(true)
                                    .SetBeep(true)
                                    .Print();
                                break;
                            case PrintService.Model.Mode.KitchenC:
                                new KitchenCService()
                                    .Compute(receipt, printer)
                                    .SetDoLog(true)
                                    .SetBeep(true)
                                    .Print();
                                break;
                            case PrintService.Model.Mode.KitchenAC:
                                new KitchenAService()
                                    .Compute(receipt, printer)
                                    .SetDoLog(true)
                                    .Print();

                                new KitchenCService()
                                    .Compute(receipt, printer)
                                    .SetDoLog(false)
                                    .SetBeep(false)
                                    .Print();
                                break;
                            default:
                                break;
                        }

                    }

                }
                // The id is recorded after the loop, so it counts as printed even when no printer
                // produced a slip.
                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        /// <summary>
        /// Prints a kitchen copy on printers 99 and 100 only, whatever the reprint flag says. There
        /// is no UniqueId check and nothing is recorded.
        /// </summary>
        [HttpPost]
        public void PrintKitchen_Copy(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                foreach (var printer in Printers.List)
                {
                    if (printer.Name != null && printer.Name != "" && (printer.Index == 99 || printer.Index == 100))
                    {
                        new KitchenCopyService()
                            .Compute(receipt, printer)
                            .Print();
                    }
                }
            }
        }

        /// <summary>
        /// Sends the item broadcast slip, with no beep, to every named printer except 99. It is not
        /// de-duplicated.
        /// </summary>
        [HttpPost]
        public void BoardcastItem(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                foreach (var printer in Printers.List)
                {
                    if (printer.Name != null && printer.Name != "" && printer.Index != 99)
                    {
                        new BoardcastItem()
                            .Compute(receipt, printer)
                            .SetBeep(false)
                            .Print();
                    }
                }
            }
        }

        /// <summary>
        /// Like BoardcastItem, but uses the BoardcastItem_Print layout.
        /// </summary>
        [HttpPost]
        public void BoardcastItemPrint(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                foreach (var printer in Printers.List)
                {
                    if (printer.Name != null && printer.Name != "" && printer.Index != 99)
                    {
                        new BoardcastItem_Print()
                            .Compute(receipt, printer)
                            .SetBeep(false)
                            .Print();
                    }
                }
            }
        }

        /// <summary>
        /// Void slips go to every named printer except 99, guarded by the UniqueId check.
        /// </summary>
        [HttpPost]
        public void PrintVoid(Receipt receipt)
        {
            lock (PrintHelper.PrinterLock)
            {
                if (PrintHelper.GetPrintedUniqueId(receipt.UniqueId))
                {
                    return;
                }

                foreach (var printer in Printers.List)
                {
                    if (printer.Name != null && printer.Name != "" && printer.Index != 99)
                    {
                        // Only the cashier printer at index 0 sets AddAllItems; the other printers
                        // use KitchenVoidService's default item selection.
                        if (printer.Index == 0)
                        {
                            new KitchenVoidService() { AddAllItems = true }
                                .Compute(receipt, printer)
                                .SetBeep(false)
                                .Print();
                        }
                        else
                        {
                            new KitchenVoidService()
                                .Compute(receipt, printer)
                                .SetBeep(false)
                                .Print();
                        }
                    }

                }
                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        /// <summary>
        /// Prints the list on the cashier printer only and returns quietly when that printer has no
        /// name. It is not de-duplicated.
        /// </summary>
        [HttpPost]
        public void PrintNameValues(List<NameValue> keyValueList)
        {
            lock (PrintHelper.PrinterLock)
            {
                PrinterInformation cashierPrinter = Printers.List[0];
                if (cashierPrinter.Name == null || cashierPrinter.Name == "")
                {
                    return;
                }
                new CustomCommand()
                    .Compute(keyValueList, cashierPrinter)
                    .Print();
            }
        }

        /// <summary>
        /// Alias of PrintNameValues, which takes the lock itself.
        /// </summary>
        [HttpPost]
        public void PrintCustom(List<NameValue> keyValueList)
        {
            PrintNameValues(keyValueList);
        }
    }
}
