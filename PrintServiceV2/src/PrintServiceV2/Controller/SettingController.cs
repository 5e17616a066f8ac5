/*
 * GET actions that return build information and settings-backed values, plus a computer id that is
 * created on first use and saved.
 */
using Microsoft.Win32;
using PrintService.Model;
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;

namespace PrintServiceV2.Controller
{
    [EnableCors(
        origins: "http://localhost:45820, http://demo.posvendor.example, http://app.posvendor.example, https://app.posvendor.example",
        headers: "*", 
        methods: "*")]
    public class SettingController : ApiController
    {
        /// <summary>
        /// Build information is returned as fixed literals, not read from the assembly.
        /// </summary>
        [HttpGet]
        public string AppVersion()
        {
            return "2.1.3";
        }

        [HttpGet]
        public string AppBuild()
        {
            return "58";
        }

        [HttpGet]
        public string AppLastUpdate()
        {
            return "2016-05-14";
        }

        [HttpGet]
        public bool IsSecondCashier()
        {
            return AppSettings<TorsadexSetting>.GetData().Setting.SecondCashier;
        }

        [HttpGet]
        public string ComputerName()
        {
            return AppSettings<TorsadexSetting>.GetData().ShopInformation.ComputerName;
        }
        
        /// <summary>
        /// While the stored id is blank, a six-character id is generated and the settings are saved
        /// to settings.json. This call and every later one return the stored value.
        /// </summary>
        [HttpGet]
        public string ComputerUuid()
        {
            if(string.IsNullOrWhiteSpace(AppSettings<TorsadexSetting>.GetData().ShopInformation.ComputerUuid) == true)
            {
                AppSettings<TorsadexSetting>.GetData().ShopInformation.ComputerUuid = RandomString(6);
                AppSettings<TorsadexSetting>.GetData().Save("settings.json");
            }
            return AppSettings<TorsadexSetting>.GetData().ShopInformation.ComputerUuid;
        }

        /// <summary>
        /// A single generator shared by every call to RandomString.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Builds a string of the given length, each character picked independently from 16
        /// symbols. For length 6 that gives 16^6 = 16,777,216 possible ids.
        /// </summary>
        public static string RandomString(int length)
        {
            const string chars = "ABCDEF0123456789";
            return new string(Enumerable.Repeat(chars, length)
                .Select(s => s[random.Next(s.Length)]).ToArray());
        }

        [HttpGet]
        public string Hello()
        {
            return "hi";
        }
    }
}
