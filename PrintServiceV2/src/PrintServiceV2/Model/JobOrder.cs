/*
 * A kitchen job order. Table is printed as the ticket's title above Items. Items are name/value
 * drawing commands like the inherited custom headers and footers.
 */
using System;
using System.Collections.Generic;
using PrintService.Model;

namespace PrintServiceV2.Model
{
    public class JobOrder : BaseModel
    {
        public string UniqueId { get; set; }
        public string ShopName { get; set; }
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public int Printer { get; set; }
        public string PrinterTagLabel { get; set; }
        public string Type { get; set; }
        public string Table { get; set; }

        public List<NameValue> Items { get; set; }
    }
}
