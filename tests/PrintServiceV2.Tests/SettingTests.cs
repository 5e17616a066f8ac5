/*
 * Checks how settings are built, shared, saved and reloaded, and what SettingController and
 * PrinterController report from them. StandIn.Settings deletes settings.json and drops the cached
 * data, so GetData builds defaults. StandIn.Restart only drops the cache, so the next GetData
 * reads the saved file. These tests share that static data and the output folders, so the assembly
 * runs them one at a time.
 */
using System.Linq;
using PrintService.Model;
using PrintServiceV2.Controller;
using Xunit;

namespace PrintServiceV2.Tests
{
    public class SettingTests
    {
        [Fact]
        public void With_no_settings_file_the_program_starts_on_defaults_shared_by_every_caller()
        {
            var settings = StandIn.Settings();

            // GetData hands out the same instance that Settings returned, so edits made through it
            // reach every caller without saving.
            Assert.Same(settings, AppSettings<TorsadexSetting>.GetData());
            Assert.Equal(new[] { 0, 1, 2, 3, 99, 100 }, Printers.List.Select(p => p.Index));
            Assert.All(Printers.List, p => Assert.False(string.IsNullOrEmpty(p.TagLooking)));
            // Defaults leave every printer unnamed; only the names given to StandIn.Settings set
            // them.
            Assert.All(Printers.List, p => Assert.Null(p.Name));
            var fonts = new[] { settings.Setting.GeneralFont, settings.Setting.ShopNameFont, settings.Setting.TitleFont, settings.Setting.Header1Font,
                settings.Setting.Header2Font, settings.Setting.FooterFont, settings.Setting.KitchenFont, settings.Setting.TableFont };
            Assert.All(fonts, f => Assert.True(f.FontSize > 0));
            Assert.False(string.IsNullOrEmpty(settings.ShopInformation.ShopName));
            Assert.False(string.IsNullOrEmpty(settings.CustomTextSetting.GrandTotal));
        }

        [Fact]
        public void What_a_tab_saves_is_what_the_next_start_reads_back()
        {
            var settings = StandIn.Settings("0=Cashier");
            settings.ShopInformation.ShopName = "Baan Thai";
            settings.Setting.KitchenFont.FontSize = 15;
            settings.Printers[2].Mode = Mode.KitchenC;
            // Save writes the file that StandIn.Settings deletes, and Restart drops the cached
            // instance, so the next GetData must read that file.
            settings.Save("settings.json");

            StandIn.Restart();

            var read = AppSettings<TorsadexSetting>.GetData();
            // A different instance shows that the values came from the file, not the cache, and
            // the count stays the default six.
            Assert.NotSame(settings, read);
            Assert.Equal("Baan Thai", read.ShopInformation.ShopName);
            Assert.Equal(15, read.Setting.KitchenFont.FontSize);
            Assert.Equal(6, read.Printers.Count);
            Assert.Equal("Cashier", read.Printers[0].Name);
            Assert.Equal(Mode.KitchenC, read.Printers[2].Mode);
        }

        [Fact]
        public void The_app_values_are_the_ones_the_code_returns()
        {
            var controller = new SettingController();
            Assert.Equal("2.1.3", controller.AppVersion());
            Assert.Equal("58", controller.AppBuild());
            Assert.Equal("2016-05-14", controller.AppLastUpdate());
            Assert.Equal("hi", controller.Hello());
        }

        [Fact]
        public void SecondCashier_and_ComputerName_are_what_the_settings_hold()
        {
            var settings = StandIn.Settings();
            settings.Setting.SecondCashier = true;
            settings.ShopInformation.ComputerName = "POS-2";

            // No save happens here: new controllers read the edited shared instance.
            Assert.True(new SettingController().IsSecondCashier());
            Assert.Equal("POS-2", new SettingController().ComputerName());
        }

        [Fact]
        public void ComputerUuid_is_made_once_and_kept_after_a_restart()
        {
            StandIn.Settings();

            var uuid = new SettingController().ComputerUuid();
            // The result is six uppercase hex characters, the same on a second call and again
            // after Restart forces a reload.
            Assert.Matches("^[0-9A-F]{6}$", uuid);
            Assert.Equal(uuid, new SettingController().ComputerUuid());

            StandIn.Restart();
            Assert.Equal(uuid, new SettingController().ComputerUuid());
        }

        [Fact]
        public void The_printers_endpoints_give_the_printers_of_the_settings_as_json()
        {
            var settings = StandIn.Settings("0=Cashier", "1=Kitchen1");
            settings.Printers[1].Station = "Wok";

            foreach (var json in new[] { new PrinterController().List(), new PrinterController().Unique() })
            {
                // Both endpoints serialize Index, Name, TagLooking and Station in that order.
                // TagLooking defaults to printer plus the index, and unnamed index 100 is still
                // included.
                Assert.StartsWith("[{\"Index\":0,\"Name\":\"Cashier\",\"TagLooking\":\"printer0\"", json);
                Assert.Contains("\"Name\":\"Kitchen1\",\"TagLooking\":\"printer1\",\"Station\":\"Wok\"", json);
                Assert.Contains("\"Index\":100", json);
            }
            // PendingCount returns this fixed text, not a number.
            Assert.Equal("return paper when longer than 30 sec.", new PrinterController().PendingCount());
        }

        [Fact]
        public void Test_all_prints_a_test_page_on_each_named_printer()
        {
            var settings = StandIn.Settings("0=Cashier", "2=Kitchen2");
            settings.Printers[2].Station = "Bar";

            Printers.TestAll();

            // Only named printers print. The page shows an empty Station for Cashier and each
            // printer's default Mode: This for index 0 and KitchenA for index 2.
            Assert.Matches("Printer : Cashier\\s+Station :\\s+Tag : printer0\\s+Mode : This", Assert.Single(StandIn.Papers("Cashier")));
            Assert.Matches("Printer : Kitchen2\\s+Station : Bar\\s+Tag : printer2\\s+Mode : KitchenA", Assert.Single(StandIn.Papers("Kitchen2")));
            Assert.Empty(StandIn.Papers("Kitchen1"));
        }
    }
}
