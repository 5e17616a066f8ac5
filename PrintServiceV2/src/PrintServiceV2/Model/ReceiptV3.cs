/*
 * A receipt sent as ready-made print lists: the order items and two summaries are name/value
 * commands. The summaries start empty, OrderItems starts null, and GrandTotal may be left out.
 */
using System.Collections.Generic;
using PrintService.Model;

namespace PrintServiceV2.Model
{
    public class ReceiptV3 : BaseModel
    {
        public string UniqueId { get; set; }
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string Table { get; set; }
        public List<NameValue> OrderItems { get; set; }
        public List<NameValue> Summary1 { get; set; } = new List<NameValue>();
        public List<NameValue> Summary2 { get; set; } = new List<NameValue>();
        public decimal? GrandTotal { get; set; }
    }
}
