/*
 * Checks that the command controllers send raw bytes to the right printers: a drawer kick goes to
 * the cashier printer and a beep goes to listed printers with sound enabled. Each test names
 * printers through StandIn.Settings, which also clears earlier output. It then compares what
 * StandIn.Raw reads back per printer, where a printer that got nothing reads as an empty array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrintService.Model;
using PrintServiceV2.Controller;
using PrintServiceV2.Model;
using Xunit;

namespace PrintServiceV2.Tests
{
    public class RawCommandTests
    {
        /// <summary>
        /// These are the exact byte sequences a printer must receive; tests concatenate them when
        /// one printer gets several.
        /// </summary>
        static readonly byte[] Kick = { 27, 112, 0, 25, 250 };
        static readonly byte[] Beep = { 27, 66, 3, 2 };

        [Fact]
        public void OpenDrawer_kicks_the_drawer_of_the_cashier_printer()
        {
            StandIn.Settings("0=Cashier", "1=Kitchen1");

            new CommandController().OpenDrawer();
            new CommandV2Controller().OpenDrawer();

            // Both controllers ran, so the cashier file holds the kick twice in a row.
            Assert.Equal(Kick.Concat(Kick), StandIn.Raw("Cashier"));
            Assert.Empty(StandIn.Raw("Kitchen1"));

            // With no printers listed, both controllers throw instead of skipping the drawer.
            Printers.List.Clear();
            Assert.Throws<ArgumentOutOfRangeException>(() => new CommandController().OpenDrawer());
            Assert.Throws<ArgumentOutOfRangeException>(() => new CommandV2Controller().OpenDrawer());
        }

        [Fact]
        public void MakeSound_beeps_each_listed_printer_that_has_sound_enabled()
        {
            var settings = StandIn.Settings("0=Cashier", "1=Kitchen1", "2=Kitchen2", "3=Kitchen3");
            settings.Printers.ForEach(p => p.EnableSound = true);
            // Printers[3] is index 3, Kitchen3, which is listed below but silenced, while Cashier
            // has sound yet is not listed.
            settings.Printers[3].EnableSound = false;

            new CommandV2Controller().MakeSound(new MakeSoundPrinter { Printers = new List<int> { 1, 2, 3 } });

            Assert.Equal(Beep, StandIn.Raw("Kitchen1"));
            Assert.Equal(Beep, StandIn.Raw("Kitchen2"));
            Assert.Empty(StandIn.Raw("Kitchen3"));
            Assert.Empty(StandIn.Raw("Cashier"));
        }

        [Fact]
        public void A_receipt_that_opens_the_drawer_kicks_it_and_prints()
        {
            StandIn.Settings("0=Cashier");
            var receipt = StandIn.Order();
            receipt.OpenDrawer = true;

            new CommandController().PrintPayment(receipt);

            Assert.Equal(Kick, StandIn.Raw("Cashier"));
            Assert.Single(StandIn.Papers("Cashier"));
        }

        [Fact]
        public void A_printer_with_sound_beeps_once_per_call_and_one_without_stays_silent()
        {
            var settings = StandIn.Settings("1=Kitchen1", "2=Kitchen2", "99=Copy1");
            settings.Printers[1].EnableSound = true;
            // Positions differ from indexes after 3: the default indexes are 0, 1, 2, 3, 99, 100,
            // so Printers[4] is index 99, Copy1.
            settings.Printers[4].EnableSound = true;
            var receipt = StandIn.Order();
            receipt.OrderItems[1].Tags.Add("printer1-1");

            new CommandController().PrintKitchen(receipt);
            new CommandController().Boardcast(new List<NameValue> { new NameValue { Name = "PrintTextLine", Value = "Close" } });

            // Kitchen1 gets three papers over the two calls yet beeps only twice, once per call,
            // while Copy1 beeps once.
            Assert.Equal(3, StandIn.Papers("Kitchen1").Count);
            Assert.Equal(Beep.Concat(Beep), StandIn.Raw("Kitchen1"));
            Assert.Equal(Beep, StandIn.Raw("Copy1"));
            Assert.Empty(StandIn.Raw("Kitchen2"));
        }
    }
}
