/*
 * Checks what the cashier printer receives for receipts, previews, custom papers and job
 * summaries. Each test names its printers through StandIn.Settings and calls a controller action,
 * often twice with the same object. It then reads the papers collected for each printer name. A
 * second call with the same unique id is expected to add no paper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PrintService.Model;
using PrintServiceV2.Controller;
using PrintServiceV2.Model;
using Xunit;

namespace PrintServiceV2.Tests
{
    public class CashierPaperTests
    {
        /// <summary>
        /// Each of the preview and payment actions, old and V2_1, must put exactly one cashier
        /// paper out of two calls. That paper must carry the headers, the item comment, the note
        /// and the custom footer, and the kitchen printer must get none.
        /// </summary>
        [Theory]
        [InlineData("PrintPreview")]
        [InlineData("PrintPreviewV2_1")]
        [InlineData("PrintPayment")]
        [InlineData("PrintPaymentV2_1")]
        public void A_receipt_prints_once_on_the_cashier_printer(string action)
        {
            StandIn.Settings("0=Cashier", "1=Kitchen1");
            var receipt = StandIn.Order();
            receipt.CustomerCount = "3";
            receipt.Note = "Thank you for coming";
            receipt.CustomFooters = new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "WiFi : torsadex" } };

            // The same receipt object goes in twice, so its unique id is already recorded by the
            // second call.
            typeof(CommandController).GetMethod(action).Invoke(new CommandController(), new object[] { receipt });
            typeof(CommandController).GetMethod(action).Invoke(new CommandController(), new object[] { receipt });

            var paper = Assert.Single(StandIn.Papers("Cashier"));
            Assert.Contains("Shop Name", paper);
            Assert.Contains("Receipt No : R-0042", paper);
            Assert.Contains("Date : 10/12/2026 19:30:00", paper);
            Assert.Contains("Cashier : Nok", paper);
            Assert.Contains("Customer : 3", paper);
            Assert.Contains("Payment Type : Cash", paper);
            Assert.Contains("- no peanuts", paper);
            Assert.Contains("Thank you for coming", paper);
            Assert.Contains("WiFi : torsadex", paper);
            Assert.Empty(StandIn.Papers("Kitchen1"));
        }

        /// <summary>
        /// Writes a real 40 × 20 logo to the temp folder and points the footer picture at a file
        /// that does not exist. StandIn.Pictures for the cashier must then report a single entry of
        /// 1, so the missing footer neither stops the paper nor drops the logo.
        /// </summary>
        [Theory]
        [InlineData(typeof(CommandController), "PrintPreview")]
        [InlineData(typeof(CommandV2Controller), "PrintReceiptFull")]
        [InlineData(typeof(CommandV2Controller), "PrintReceiptPreview")]
        public void A_missing_footer_picture_leaves_the_logo_on_the_receipt(Type controller, string action)
        {
            var settings = StandIn.Settings("0=Cashier");
            settings.ShopInformation.LogoPath = Path.Combine(Path.GetTempPath(), "logo.png");
            settings.ShopInformation.FooterPicturePath = Path.Combine(Path.GetTempPath(), "no-such-footer.png");
            using (var logo = new Bitmap(40, 20))
            {
                Graphics.FromImage(logo).Clear(Color.Black);
                logo.Save(settings.ShopInformation.LogoPath, ImageFormat.Png);
            }
            // The old controller takes a Receipt and the V3 actions a ReceiptV3. A fresh Guid
            // keeps the process-wide set of printed ids from already holding this id.
            object receipt = controller == typeof(CommandController) ? (object)StandIn.Order() : new ReceiptV3 { UniqueId = Guid.NewGuid().ToString() };

            controller.GetMethod(action).Invoke(Activator.CreateInstance(controller), new[] { receipt });

            Assert.Equal(1, Assert.Single(StandIn.Pictures("Cashier")));
        }

        [Fact]
        public void A_long_item_name_wraps_word_by_word_under_its_price()
        {
            var settings = StandIn.Settings("0=Cashier");
            settings.Printers[0].RightOffset = -520; // the A4 page of the PDF printer narrowed to an 80 mm receipt
            var receipt = StandIn.Order();
            // The name is far wider than the narrowed paper; the expected text wraps at a word
            // boundary after "Extra" and carries "Crispy Pork" to the next line.
            receipt.OrderItems.Add(new ReceiptItem { Name = "Stir Fried Morning Glory With Garlic And Chilli And Oyster Sauce Extra Crispy Pork", Quantity = 1, Price = 80, ExtendedPrice = 80 });

            new CommandController().PrintPreview(receipt);

            var paper = Assert.Single(StandIn.Papers("Cashier"));
            Assert.Matches("And Chilli And Oyster Sauce Extra\\s+Crispy Pork", paper);
        }

        [Fact]
        public void Receipt_labels_come_from_the_custom_text_settings()
        {
            var settings = StandIn.Settings("0=Cashier");
            // The id label is replaced and the date label emptied. The paper must show "Bill"
            // before the id and still a "Date" label before the date string, so an empty label is
            // expected to fall back to the default text.
            settings.CustomTextSetting.ReceiptId = "Bill";
            settings.CustomTextSetting.Date = "";
            var receipt = StandIn.Order();
            receipt.DateString = "today";

            new CommandController().PrintPreview(receipt);

            var paper = Assert.Single(StandIn.Papers("Cashier"));
            Assert.Contains("Bill : R-0042", paper);
            Assert.Matches("Date +: today", paper);
        }

        [Fact]
        public void Name_values_print_on_the_cashier_printer_only_when_it_has_a_name()
        {
            // The SetFontSize entry sits between the two text lines and must add no text between
            // them on the paper.
            var lines = new List<NameValue>
            {
                new NameValue { Name = "PrintTextLine", Value = "Close of day" },
                new NameValue { Name = "SetFontSize", Value = "big" },
                new NameValue { Name = "PrintTextLine", Value = "Cash 1,250.00" },
            };
            // With no cashier printer at index 0, PrintNameValues must print nothing, not even on
            // the named kitchen printer.
            StandIn.Settings("1=Kitchen1");
            new CommandController().PrintNameValues(lines);
            Assert.Empty(StandIn.Papers("Kitchen1"));

            StandIn.Settings("0=Cashier");
            // These lists carry no unique id, so the two calls are expected to give two papers,
            // not one.
            new CommandController().PrintNameValues(lines);
            new CommandController().PrintCustom(lines);

            var papers = StandIn.Papers("Cashier");
            Assert.Equal(2, papers.Count);
            Assert.All(papers, paper => Assert.Matches("Close of day\\s+Cash 1,250.00", paper));
        }

        [Theory]
        [InlineData("PrintReceiptFull")]
        [InlineData("PrintReceiptPreview")]
        public void A_V3_receipt_prints_once_on_the_cashier_printer(string action)
        {
            StandIn.Settings("0=Cashier");
            var receipt = new ReceiptV3
            {
                UniqueId = Guid.NewGuid().ToString(),
                Title1 = "Tax Invoice",
                Table = "Table 7",
                OrderItems = new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "2 Pad Thai 120.00" } },
                Summary1 = new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Service 10% 21.00" } },
                CustomHeaders1 = new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Member : Gold" } },
                CustomFooters2 = new List<NameValue> { new NameValue { Name = "PrintComment", Value = "See you soon" } },
                GrandTotal = 231,
            };

            typeof(CommandV2Controller).GetMethod(action).Invoke(new CommandV2Controller(), new object[] { receipt });
            typeof(CommandV2Controller).GetMethod(action).Invoke(new CommandV2Controller(), new object[] { receipt });

            var paper = Assert.Single(StandIn.Papers("Cashier"));
            // The pattern fixes the section order: shop name, first custom header, items, first
            // summary, second custom footer.
            Assert.Matches("Shop Name[\\s\\S]*Member : Gold[\\s\\S]*2 Pad Thai 120.00[\\s\\S]*Service 10% 21.00[\\s\\S]*See you soon", paper);
        }

        [Fact]
        public void A_custom_paper_prints_its_header_and_footer_arrays_once()
        {
            StandIn.Settings("0=Cashier");
            // The header arrays include a null list, which must be skipped. The second call with
            // the same id must add no paper, leaving one paper with the header and footer lines
            // next to each other.
            var paper = new CustomPrintPaper
            {
                UniqueId = Guid.NewGuid().ToString(),
                Title1 = "Shift report",
                CustomHeadersArrays = new List<List<NameValue>> { new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Shift 2" } }, null },
                CustomFootersArrays = new List<List<NameValue>> { new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Signed : Nok" } } },
            };

            new CommandV2Controller().PrintCustom(paper);
            new CommandV2Controller().PrintCustom(paper);

            Assert.Matches("Shift 2\\s+Signed : Nok", Assert.Single(StandIn.Papers("Cashier")));
        }

        [Fact]
        public void A_job_summary_prints_on_the_printer_its_order_names()
        {
            // Printer = 2 picks the printer at index 2, so the summary must go to Kitchen2 alone.
            // Its header shows that printer's station and, in parentheses, its tag, here "Bar
            // (printer2)".
            var settings = StandIn.Settings("0=Cashier", "2=Kitchen2");
            settings.Printers[2].Station = "Bar";
            var jobOrder = new JobOrder
            {
                UniqueId = Guid.NewGuid().ToString(),
                Printer = 2,
                Table = "Table 7",
                Items = new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "3 Mojito" } },
                CustomHeaders1 = new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Job 12" } },
            };

            new CommandV2Controller().PrintJobSummary(jobOrder);
            new CommandV2Controller().PrintJobSummary(jobOrder);

            Assert.Matches("Printer : Bar \\(printer2\\)\\s+Job 12[\\s\\S]*3 Mojito", Assert.Single(StandIn.Papers("Kitchen2")));
            Assert.Empty(StandIn.Papers("Cashier"));
        }
    }
}
