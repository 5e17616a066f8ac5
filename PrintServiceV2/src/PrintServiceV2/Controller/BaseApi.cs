/*
 * Base Web API controller whose POST action opens the cash drawer through the printer at index 0,
 * and does nothing when that printer has no name.
 */
using PrintService.Model;
using PrintServiceV2.Controller;
using PrintServiceV2.Graphic;
using PrintServiceV2.Model;
using System.Collections.Generic;
using System.Web.Http;

namespace PrintServiceV2.Controller
{
    public class BaseApi : ApiController
    {
        protected BaseApi() : base()
        {
        }

        [HttpPost]
        public void OpenDrawer()
        {
            PrinterInformation printer = Printers.List[0];
            if (!string.IsNullOrEmpty(printer.Name))
            {
                PrintHelper.OpenDrawer(printer.Name);
            }
        }
    }
}
