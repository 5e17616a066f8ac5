/*
 * Keeps, for the whole process, the set of unique ids already printed and one lock object for
 * printer work, and sends short byte commands straight to a named Windows printer through the
 * spooler. The id set has its own lock, so GetPrintedUniqueId and a later AddPrintedId are two
 * separate steps; a caller that needs check-then-add as one step must hold a lock of its own
 * across both. SendRaw opens the printer, writes one RAW document of a single page and closes the
 * printer.
 */
namespace PrintServiceV2
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The printers' lock, the memory of the unique ids already printed, and ESC/POS commands sent raw to a printer.
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// Never taken inside this class; Printers.TestAll holds it for its whole loop, so other
        /// work that locks it waits until every test page is done.
        /// </summary>
        public static readonly object PrinterLock = new object();

        /// <summary>
        /// Lives for the process and is never cleared, so an id stays marked until restart; null
        /// and empty ids are never stored.
        /// </summary>
        private static readonly HashSet<string> _printedIds = new HashSet<string>();
        private static readonly byte[] OPEN_DRAWER = { 27, 112, 0, 25, 250 }; // ESC p 0 25 250
        private static readonly byte[] BEEP = { 27, 66, 3, 2 }; // ESC B 3 2

        public static bool GetPrintedUniqueId(string uniqueId)
        {
            lock (_printedIds)
            {
                // Null or empty ids always report false, so a receipt without an id never counts
                // as printed.
                return !string.IsNullOrEmpty(uniqueId) && _printedIds.Contains(uniqueId);
            }
        }

        public static void AddPrintedId(string uniqueId)
        {
            lock (_printedIds)
            {
                if (!string.IsNullOrEmpty(uniqueId))
                {
                    _printedIds.Add(uniqueId);
                }
            }
        }

        public static void OpenDrawer(string printerName)
        {
            SendRaw(printerName, OPEN_DRAWER);
        }

        public static void MakeSound(string printerName)
        {
            SendRaw(printerName, BEEP);
        }

        /// <summary>
        /// Returns without a sign of failure: a printer that cannot be opened returns early, and
        /// the results of the page and write calls are not checked, so a caller cannot tell whether
        /// the bytes arrived.
        /// </summary>
        private static void SendRaw(string printerName, byte[] bytes)
        {
            IntPtr printer;
            if (!OpenPrinter(printerName, out printer, IntPtr.Zero))
            {
                return;
            }
            // Level 1 matches the DOCINFOA layout below; the RAW data type makes the spooler hand
            // the bytes to the printer as they are, with no driver rendering them.
            if (StartDocPrinter(printer, 1, new DOCINFOA { pDocName = "Torsadex Printer Interface", pDataType = "RAW" }))
            {
                int written;
                StartPagePrinter(printer);
                WritePrinter(printer, bytes, bytes.Length, out written);
                EndPagePrinter(printer);
                EndDocPrinter(printer);
            }
            // Runs whether or not the document started, so an opened handle is closed either way.
            ClosePrinter(printer);
        }

        /// <summary>
        /// Field order and ANSI marshaling must match the Win32 DOC_INFO_1A structure that the A
        /// entry points expect; a null pOutputFile sends the job to the printer rather than to a
        /// file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class DOCINFOA
        {
            public string pDocName;
            public string pOutputFile;
            public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi)]
        private static extern bool OpenPrinter(string printerName, out IntPtr printer, IntPtr defaults);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi)]
        private static extern bool StartDocPrinter(IntPtr printer, int level, [In] DOCINFOA docInfo);

        [DllImport("winspool.drv")]
        private static extern bool StartPagePrinter(IntPtr printer);

        [DllImport("winspool.drv")]
        private static extern bool WritePrinter(IntPtr printer, byte[] bytes, int count, out int written);

        [DllImport("winspool.drv")]
        private static extern bool EndPagePrinter(IntPtr printer);

        [DllImport("winspool.drv")]
        private static extern bool EndDocPrinter(IntPtr printer);

        [DllImport("winspool.drv")]
        private static extern bool ClosePrinter(IntPtr printer);
    }
}
