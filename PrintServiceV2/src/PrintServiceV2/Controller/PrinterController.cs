/*
 * Read-only GET actions that report printer information as plain strings.
 */
using PrintService.Model;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Cors;
using System.Web.Script.Serialization;

namespace PrintServiceV2.Controller
{
    [EnableCors(
        origins: "http://localhost:45820, http://demo.posvendor.example, http://app.posvendor.example, https://app.posvendor.example",
        headers: "*", 
        methods: "*")]
    public class PrinterController : ApiController
    {
        /// <summary>
        /// Returns Printers.List serialized to JSON by JavaScriptSerializer; List below returns the
        /// same text.
        /// </summary>
        [HttpGet]
        public string Unique()
        {
            var result = Printers.List;
            var convert = new JavaScriptSerializer().Serialize(result);
            return convert;
        }
        [HttpGet]
        public string List()
        {
            var result = Printers.List;
            var convert = new JavaScriptSerializer().Serialize(result);
            return convert;
        }

        /// <summary>
        /// Returns a fixed message; no pending count is computed.
        /// </summary>
        [HttpGet]
        public string PendingCount()
        {
            return "return paper when longer than 30 sec.";
        }
    }
}
