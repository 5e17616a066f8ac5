using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using PrintService.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrintServiceV2.Tests
{
    /// <summary>
    /// The program as at a first start, and what the stand-in printers received: the PDFs that cups-pdf wrote
    /// for each CUPS queue, and the raw bytes that the winspool stand-in wrote for each printer.
    /// </summary>
    static class StandIn
    {
        const string PdfFolder = "/tmp/cups-pdf";
        const string RawFolder = "/tmp/winspool";

        /// <summary>Forgets the loaded settings, so that the next GetData() loads them as at a start.</summary>
        public static void Restart()
        {
            // This sets the private static cache to null. If _data is renamed, GetField returns
            // null and this line throws.
            typeof(AppSettings<TorsadexSetting>).GetField("_data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Default settings with the printers of the given indexes named after CUPS queues; empty printers.</summary>
        public static TorsadexSetting Settings(params string[] indexAndQueue)
        {
            // File.Delete does not throw for a missing file, so this also works on a first run.
            File.Delete("settings.json");
            // This has to follow the delete. Otherwise GetData returns the settings cached by the
            // previous test.
            Restart();
            var settings = AppSettings<TorsadexSetting>.GetData();
            foreach (var pair in indexAndQueue.Select(x => x.Split('=')))
            {
                // Each argument is "index=queue". A non-numeric index makes int.Parse throw, and
                // an unknown index makes First throw.
                settings.Printers.First(p => p.Index == int.Parse(pair[0])).Name = pair[1];
            }
            // Earlier jobs must finish before the folders are cleared, so that a late PDF cannot
            // land among this test's papers.
            WaitIdle();
            foreach (var folder in new[] { PdfFolder, RawFolder }.Where(Directory.Exists))
            {
                foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    File.Delete(file);
                }
            }
            return settings;
        }

        /// <summary>The text of each paper that the queue printed, in order.</summary>
        public static List<string> Papers(string queue)
        {
            WaitIdle();
            var folder = Path.Combine(PdfFolder, queue);
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            // Files are sorted by job number as an integer, because a string sort puts job_10
            // before job_9.
            return Directory.GetFiles(folder, "*.pdf")
                .OrderBy(f => int.Parse(Regex.Match(Path.GetFileName(f), @"job_(\d+)").Groups[1].Value))
                .Select(f => Run("pdftotext", "-layout \"" + f + "\" -"))
                .ToList();
        }

        /// <summary>How many pictures each paper that the queue printed holds.</summary>
        public static List<int> Pictures(string queue)
        {
            WaitIdle();
            return Directory.GetFiles(Path.Combine(PdfFolder, queue), "*.pdf")
                .Select(f => Run("pdfimages", "-list \"" + f + "\"").Split('\n').Length - 2)
                .ToList();
        }

        /// <summary>The raw bytes sent to the printer.</summary>
        public static byte[] Raw(string printer)
        {
            var file = Path.Combine(RawFolder, printer);
            // A printer that received nothing gives an empty array, not an error.
            return File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
        }

        /// <summary>An order of table 7: two Pad Thai for printer 1, one Green Curry for printer 2.</summary>
        public static Receipt Order()
        {
            // The totals agree: 2 × 60 = 120, plus 90 gives 210, and 500 received leaves 290
            // change.
            return new Receipt
            {
                UniqueId = Guid.NewGuid().ToString(),
                ReceiptId = "R-0042",
                Reference = "Table 7",
                Date = new DateTime(2026, 12, 10, 19, 30, 0),
                Cashier = "Nok",
                OrderTaker = "Som",
                PaymentType = "Cash",
                OrderItems = new List<ReceiptItem>
                {
                    new ReceiptItem { Name = "Pad Thai", Quantity = 2, Price = 60, ExtendedPrice = 120, Comments = "no peanuts", Tags = { "printer1" } },
                    new ReceiptItem { Name = "Green Curry", Quantity = 1, Price = 90, ExtendedPrice = 90, Tags = { "printer2" } },
                },
                SubTotal = 210,
                GrandTotal = 210,
                Received = 500,
                Change = 290,
            };
        }

        static void WaitIdle()
        {
            // This polls every 100 ms while lpstat lists jobs, for at most 1200 polls (about two
            // minutes). After that it returns even if jobs remain.
            for (int i = 0; i < 1200 && Run("lpstat", "-o") != ""; i++)
            {
                Thread.Sleep(100);
            }
        }

        static string Run(string program, string arguments)
        {
            var info = new ProcessStartInfo(program, arguments) { RedirectStandardOutput = true, UseShellExecute = false };
            using (var process = Process.Start(info))
            {
                // Reading all output before WaitForExit keeps a child that fills the pipe from
                // blocking forever.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Trimming lets WaitIdle compare an empty queue listing with "".
                return output.Trim();
            }
        }
    }
}
