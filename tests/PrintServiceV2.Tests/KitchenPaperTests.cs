/*
 * Checks kitchen, copy, void and broadcast printing of CommandController on five named printers:
 * the cashier at 0, kitchens at 1 and 2, and copies at 99 and 100. Judging by the assertions,
 * StandIn.Order holds 2 Pad Thai with a no-peanuts comment for printer 1 and 1 Green Curry for
 * printer 2, with a 210.00 subtotal. Kitchens sets only printer 1's mode, so each test compares
 * how that mode splits the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrintService.Model;
using PrintServiceV2.Controller;
using Xunit;

namespace PrintServiceV2.Tests
{
    public class KitchenPaperTests
    {
        /// <summary>
        /// Printer 1 gets the station "Kitchen", which its paper header shows as "Kitchen
        /// (printer1)".
        /// </summary>
        static TorsadexSetting Kitchens(Mode mode)
        {
            var settings = StandIn.Settings("0=Cashier", "1=Kitchen1", "2=Kitchen2", "99=Copy1", "100=Copy2");
            settings.Printers[1].Station = "Kitchen";
            settings.Printers[1].Mode = mode;
            return settings;
        }

        [Fact]
        public void PrintKitchen_prints_a_paper_per_tag_group_a_copy_paper_and_the_kitchen_log()
        {
            Kitchens(Mode.KitchenA);
            var receipt = StandIn.Order();
            // The tag printer1-1 sends the rolls to printer 1 as a separate group, hence a second
            // Kitchen1 paper that holds only them.
            receipt.OrderItems.Add(new ReceiptItem { Name = "Spring Rolls", Quantity = 3, Price = 30, Tags = { "printer1-1" } });

            new CommandController().PrintKitchen(receipt);
            // The second call must add nothing: two Kitchen1 papers in total, one per group.
            new CommandController().PrintKitchen(receipt);

            var kitchen = StandIn.Papers("Kitchen1");
            Assert.Equal(2, kitchen.Count);
            Assert.Matches("Printer : Kitchen \\(printer1\\)\\s+Date : 10/Dec 19:30:00\\s+By : Som[\\s\\S]*2\\s+Pad Thai\\s+- no peanuts", kitchen[0]);
            Assert.DoesNotContain("Spring Rolls", kitchen[0]);
            Assert.Matches("3\\s+Spring Rolls", kitchen[1]);
            Assert.Matches("1\\s+Green Curry", Assert.Single(StandIn.Papers("Kitchen2")));
            Assert.Empty(StandIn.Papers("Cashier"));
            foreach (var copy in new[] { "Copy1", "Copy2" })
            {
                // Each copy printer gets one paper with all items; the 300.00 subtotal is the
                // 210.00 order plus 3 × 30 for the rolls.
                Assert.Matches("Pad Thai[\\s\\S]*Green Curry[\\s\\S]*Spring Rolls[\\s\\S]*SubTotal : 300.00", Assert.Single(StandIn.Papers(copy)));
            }
            // The kitchen log is a dated file under logs in the test base directory. Each line
            // holds the table, the quantity, the item name with spaces as underscores, the order
            // taker and the printer name.
            var log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "kitchen-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
            Assert.Contains("Kitchen [Table7] 2 Pad_Thai by:Som Kitchen1", log);
            Assert.Contains("Kitchen [Table7] 1 Green_Curry by:Som Kitchen2", log);
        }

        [Fact]
        public void A_long_kitchen_item_wraps_within_the_paper_width()
        {
            var settings = Kitchens(Mode.KitchenA);
            settings.Printers[1].RightOffset = -520; // the A4 page of the PDF printer narrowed to an 80 mm receipt
            var receipt = StandIn.Order();
            receipt.OrderItems = new List<ReceiptItem> { new ReceiptItem { Name = "Pork Noodle Soup Extra Spicy With Fish Balls Meat Balls And Crispy Wonton Skins", Quantity = 1, Tags = { "printer1" } } };

            new CommandController().PrintKitchen(receipt);

            // The expected text breaks after "Fish" and again before "Skins", so one name may wrap
            // more than once.
            Assert.Matches("1\\s+Pork Noodle Soup Extra Spicy With Fish\\s+Balls Meat Balls And Crispy Wonton *\\n\\s*Skins", Assert.Single(StandIn.Papers("Kitchen1")));
        }

        [Fact]
        public void KitchenB_prints_a_paper_per_item_with_set_parts_under_their_main_item()
        {
            Kitchens(Mode.KitchenB);
            var receipt = StandIn.Order();
            // MajorSet 1 ties Tom Yum and Sticky Rice, with MinorSet 1 and 2, to Lunch Set.
            // KitchenB must print one paper per part, each headed by the main item, plus one paper
            // for Iced Tea alone: three in all.
            receipt.OrderItems = new List<ReceiptItem>
            {
                new ReceiptItem { Name = "Lunch Set", Quantity = 2, MajorSet = 1, Tags = { "printer1" } },
                new ReceiptItem { Name = "Tom Yum", Quantity = 1, MajorSet = 1, MinorSet = 1, Tags = { "printer1" } },
                new ReceiptItem { Name = "Sticky Rice", Quantity = 1, MajorSet = 1, MinorSet = 2, Tags = { "printer1" } },
                new ReceiptItem { Name = "Iced Tea", Quantity = 1, Tags = { "printer1" } },
            };

            new CommandController().PrintKitchen(receipt);

            var papers = StandIn.Papers("Kitchen1");
            Assert.Equal(3, papers.Count);
            Assert.Matches("2\\s+Lunch Set\\s+1 Tom Yum", papers[0]);
            Assert.Matches("2\\s+Lunch Set\\s+1 Sticky Rice", papers[1]);
            Assert.Matches("1\\s+Iced Tea", papers[2]);
            Assert.DoesNotContain("Lunch Set", papers[2]);
        }

        [Fact]
        public void KitchenC_prints_a_paper_per_unit()
        {
            Kitchens(Mode.KitchenC);

            // KitchenC turns the 2 Pad Thai into two papers of quantity 1 each.
            new CommandController().PrintKitchen(StandIn.Order());

            var papers = StandIn.Papers("Kitchen1");
            Assert.Equal(2, papers.Count);
            Assert.All(papers, paper => Assert.Matches("1\\s+Pad Thai", paper));
        }

        /// <summary>
        /// Expected Kitchen1 counts for one line of 2 Pad Thai. KitchenAB_PrinterMode gives the
        /// KitchenA paper plus one per item, 1 + 1 = 2. KitchenAC gives the KitchenA paper plus one
        /// per unit, 1 + 2 = 3. This gives none.
        /// </summary>
        [Theory]
        [InlineData(Mode.KitchenAB_PrinterMode, 2)]
        [InlineData(Mode.KitchenAC, 3)]
        [InlineData(Mode.This, 0)]
        public void Combined_modes_print_the_KitchenA_paper_and_then_the_other_papers(Mode mode, int papers)
        {
            Kitchens(mode);

            new CommandController().PrintKitchen(StandIn.Order());

            var printed = StandIn.Papers("Kitchen1");
            Assert.Equal(papers, printed.Count);
            Assert.All(printed, paper => Assert.Contains("Pad Thai", paper));
        }

        [Fact]
        public void Move_table_reprint_and_void_orders()
        {
            // Even under KitchenC, the moved and reprinted order must give one Kitchen1 paper of
            // quantity 2, and no copy or cashier paper. The voided order through PrintKitchen must
            // add no paper at all.
            Kitchens(Mode.KitchenC);
            var receipt = StandIn.Order();
            receipt.IsMoveTable = true;
            receipt.IsReprint = true;
            new CommandController().PrintKitchen(receipt);
            var voided = StandIn.Order();
            voided.IsVoid = true;
            new CommandController().PrintKitchen(voided);

            Assert.Matches("2\\s+Pad Thai", Assert.Single(StandIn.Papers("Kitchen1")));
            Assert.Matches("1\\s+Green Curry", Assert.Single(StandIn.Papers("Kitchen2")));
            Assert.Empty(StandIn.Papers("Copy1"));
            Assert.Empty(StandIn.Papers("Cashier"));
        }

        [Fact]
        public void PrintKitchen_Copy_prints_the_copy_paper_with_its_totals_on_the_copy_printers()
        {
            var settings = Kitchens(Mode.KitchenA);
            // Position 5 of the list, which in the default list is the printer of index 100.
            settings.Printers[5].Station = "BAR COPY";
            var receipt = StandIn.Order();
            receipt.ServiceValue = 10;
            receipt.VatMode = VatType.OrderLine;
            receipt.VatValue = 7;
            receipt.AccumulateGrandTotal = 1;
            receipt.PreviousGrandTotal = 100;

            new CommandController().PrintKitchen_Copy(receipt);

            foreach (var copy in new[] { "Copy1", "Copy2" })
            {
                // The expected totals treat ServiceValue and VatValue as percents: 210.00 × 10% =
                // 21.00, (210.00 + 21.00) × 7% = 16.17, and 231.00 + 16.17 = 247.17. With
                // AccumulateGrandTotal set, adding PreviousGrandTotal gives 247.17 + 100 = 347.17.
                Assert.Matches("2\\s+Pad Thai.*120[\\s\\S]*SubTotal : 210.00\\s+Service : 21.00\\s+Vat : 16.17\\s+GrandTotal : 247.17\\s+Accumulate GrandTotal : 347.17", Assert.Single(StandIn.Papers(copy)));
            }
            Assert.Empty(StandIn.Papers("Kitchen1"));
        }

        [Fact]
        public void PrintVoid_prints_each_printer_its_items_and_the_cashier_all_items_once()
        {
            var settings = Kitchens(Mode.KitchenA);
            settings.Printers[2].Station = "Bar";
            var receipt = StandIn.Order();
            receipt.WaterMark = "VOID";

            // Called twice, yet each printer gets one paper. The cashier gets all items, and each
            // kitchen only its own items under its station header.
            new CommandController().PrintVoid(receipt);
            new CommandController().PrintVoid(receipt);

            Assert.Matches("Pad Thai[\\s\\S]*Green Curry", Assert.Single(StandIn.Papers("Cashier")));
            var kitchen = Assert.Single(StandIn.Papers("Kitchen1"));
            Assert.Contains("Pad Thai", kitchen);
            Assert.DoesNotContain("Green Curry", kitchen);
            Assert.Matches("Printer : Bar \\(printer2\\)[\\s\\S]*Green Curry", Assert.Single(StandIn.Papers("Kitchen2")));
            Assert.Empty(StandIn.Papers("Copy1"));
        }

        [Fact]
        public void Two_void_requests_for_the_same_order_at_once_print_once()
        {
            Kitchens(Mode.KitchenA);
            var receipt = StandIn.Order();
            // The barrier releases both threads together so the two PrintVoid calls overlap; one
            // paper per printer means only one of them may print.
            var start = new Barrier(2);

            Parallel.Invoke(
                () => { start.SignalAndWait(); new CommandController().PrintVoid(receipt); },
                () => { start.SignalAndWait(); new CommandController().PrintVoid(receipt); });

            Assert.Single(StandIn.Papers("Cashier"));
            Assert.Single(StandIn.Papers("Kitchen1"));
        }

        [Theory]
        [InlineData("BoardcastItem", false)]
        [InlineData("BoardcastItemPrint", true)]
        public void Broadcast_items_print_on_their_printers_but_99(string action, bool withItems)
        {
            Kitchens(Mode.KitchenA);
            var receipt = StandIn.Order();
            // Adding copy1 and copy2 tags routes the items to both copy printers as well. Copy2
            // must get a paper and Copy1, at index 99, none.
            receipt.OrderItems.ForEach(item => item.Tags.AddRange(new[] { "copy1", "copy2" }));
            receipt.CustomHeaders = new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Out of stock" } };

            // The Pad Thai check below expects BoardcastItem to print the headers without the
            // items, and BoardcastItemPrint to print both.
            typeof(CommandController).GetMethod(action).Invoke(new CommandController(), new object[] { receipt });

            foreach (var queue in new[] { "Kitchen1", "Copy2" })
            {
                var paper = Assert.Single(StandIn.Papers(queue));
                Assert.Matches("By : Som\\s+Out of stock", paper);
                Assert.Equal(withItems, paper.Contains("Pad Thai"));
            }
            Assert.Empty(StandIn.Papers("Copy1"));
            Assert.Empty(StandIn.Papers("Cashier"));
        }

        [Fact]
        public void Boardcast_prints_the_name_values_on_every_named_printer_but_99()
        {
            Kitchens(Mode.KitchenA);

            // Every printer with a name must get the line except the one at index 99.
            new CommandController().Boardcast(new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Staff meeting at 15:00" } });

            foreach (var queue in new[] { "Cashier", "Kitchen1", "Kitchen2", "Copy2" })
            {
                Assert.Contains("Staff meeting at 15:00", Assert.Single(StandIn.Papers(queue)));
            }
            Assert.Empty(StandIn.Papers("Copy1"));
        }
    }
}
