/*
 * Reads the printer list from the shared settings on every access, and lists the printer names
 * Windows reports as installed. TestAll prints a test page on each configured printer that has a
 * name. Each page is built by GenerateTestText as a list of text lines and printed through
 * CustomCommand, one printer after another, while PrintHelper.PrinterLock is held.
 */
namespace PrintServiceV2
{
    using System.Collections.Generic;
    using System.Drawing.Printing;
    using System.Linq;

    using PrintService.Model;

    /// <summary>
    /// The printers of the settings, the printers installed on this computer, and their test pages.
    /// </summary>
    public static class Printers
    {
        public static List<PrinterInformation> List
        {
            // Returns the live settings list, not a copy, so changes made through it are what Save
            // later writes.
            get { return AppSettings<TorsadexSetting>.GetData().Printers; }
        }

        public static IEnumerable<string> InstalledPrinters
        {
            get { return PrinterSettings.InstalledPrinters.Cast<string>(); }
        }

        public static void TestAll()
        {
            lock (PrintHelper.PrinterLock)
            {
                foreach (var printer in List.Where(p => !string.IsNullOrEmpty(p.Name)))
                {
                    new CustomCommand().Compute(GenerateTestText(printer), printer).Print();
                }
            }
        }

        public static List<NameValue> GenerateTestText(PrinterInformation printer)
        {
            return new GenerateNameValueList()
                .AddTextLine("Test page : Torsadex Printer Interface")
                .AddTextLine("Printer : " + printer.Name)
                .AddTextLine("Station : " + printer.Station)
                .AddTextLine("Tag : " + printer.TagLooking)
                .AddTextLine("Mode : " + printer.Mode)
                .Render();
        }
    }
}
