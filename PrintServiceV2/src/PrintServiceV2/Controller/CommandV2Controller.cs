/*
 * Print actions for ReceiptV3 receipts, custom papers, job summaries and printer beeps; the
 * index-0 OpenDrawer action comes from BaseApi. Each action holds PrintHelper.PrinterLock. All
 * except MakeSound skip a UniqueId that is already recorded and record it after printing. The
 * ReceiptV3 services take the receipt in their constructor and are then bound to a printer with
 * SetPrinterInfo. The other services use Compute(data, printer) instead.
 */
using PrintService.Model;
using PrintServiceV2.Graphic;
using PrintServiceV2.Model;
using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Cors;

namespace PrintServiceV2.Controller
{
    [EnableCors(
        origins: "http://localhost:45820, http://demo.posvendor.example, http://app.posvendor.example, https://app.posvendor.example",
        headers: "*",
        methods: "*")]
    public class CommandV2Controller : BaseApi
    {
        public CommandV2Controller() : base()
        {
        }

        /// <summary>
        /// Prints the full receipt on printer index 0 through ReceiptV3Service, using the logo and
        /// footer paths from settings.
        /// </summary>
        [HttpPost]
        public void PrintReceiptFull(ReceiptV3 receipt)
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

                PrintServiceV2.Graphic.ReceiptV3Service printer = new PrintServiceV2.Graphic.ReceiptV3Service(logo, footerpic, receipt);
                printer.SetPrinterInfo(receiptPrinter);
                printer.Print();

                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        /// <summary>
        /// Same flow as PrintReceiptFull, but uses the ReceiptV3Service_Preview layout.
        /// </summary>
        [HttpPost]
        public void PrintReceiptPreview(ReceiptV3 receipt)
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

                PrintServiceV2.Graphic.ReceiptV3Service_Preview printer = new PrintServiceV2.Graphic.ReceiptV3Service_Preview(logo, footerpic, receipt);
                printer.SetPrinterInfo(receiptPrinter);
                printer.Print();

                PrintHelper.AddPrintedId(receipt.UniqueId);
            }
        }

        /// <summary>
        /// Prints a caller-composed CustomPrintPaper on the printer at index 0.
        /// </summary>
        [HttpPost]
        public void PrintCustom(CustomPrintPaper customPrintPaper)
        {
            lock (PrintHelper.PrinterLock)
            {
                if (PrintHelper.GetPrintedUniqueId(customPrintPaper.UniqueId))
                {
                    return;
                }
                PrinterInformation printer = Printers.List[0];
                CustomPrintPaperV2Graphic customPrintPaperV2Graphic = new CustomPrintPaperV2Graphic();

                customPrintPaperV2Graphic.Compute(customPrintPaper, printer).Print();

                PrintHelper.AddPrintedId(customPrintPaper.UniqueId);
            }
        }

        /// <summary>
        /// Here the target comes from the request: jobOrder.Printer is used as a position in
        /// Printers.List, so a value of 2 selects the third configured printer.
        /// </summary>
        [HttpPost]
        public void PrintJobSummary(JobOrder jobOrder)
        {
            lock (PrintHelper.PrinterLock)
            {
                if (PrintHelper.GetPrintedUniqueId(jobOrder.UniqueId))
                {
                    return;
                }
                PrinterInformation printer = Printers.List[jobOrder.Printer];
                JobOrderServiceBase jobOrderServiceBase = new JobOrderServiceBase();
                jobOrderServiceBase.Compute(jobOrder, printer).Print();

                PrintHelper.AddPrintedId(jobOrder.UniqueId);
            }
        }

        /// <summary>
        /// Beeps each printer whose list position is in the request. A throwaway KitchenAService is
        /// bound with SetPrinterInfo and never computed. There is no duplicate check, so every post
        /// sounds again.
        /// </summary>
        [HttpPost]
        public void MakeSound(MakeSoundPrinter printerSoundPrinter)
        {
            lock (PrintHelper.PrinterLock)
            {
                printerSoundPrinter.Printers.ForEach(p =>
                {

                    var p2 = new KitchenAService();
                    p2.SetPrinterInfo(Printers.List[p]);
                    p2.MakeSound();

                });

            }
        }
    }
}
