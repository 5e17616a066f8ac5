/*
 * The order as sent for printing: its identity and header texts, flags that choose how it prints,
 * its lines, and the money figures. Clone copies every field and gives the copy its own OrderItems
 * list, so lines can be added to or removed from one receipt without touching the other. The items
 * themselves, the header and footer lists and DiscountRequest stay shared between the two.
 */
using System;
using System.Collections.Generic;

namespace PrintService.Model
{
    public enum DiscountType
    {
        Percentage,
        Manual,
        GrandTotalDiscount,
    }

    public enum VatType
    {
        None,
        OrderLine,
    }

    public class DiscountRequest
    {
        public DiscountType Mode { get; set; }
        public decimal Value { get; set; }
    }

    public class Receipt
    {
        public string UniqueId { get; set; }
        public string ReceiptId { get; set; }
        public string Reference { get; set; } = "";
        public DateTime Date { get; set; }
        public string DateString { get; set; }
        public string NoOfJobs { get; set; }
        public string Cashier { get; set; }
        public string OrderTaker { get; set; } = "";
        public string CustomerCount { get; set; }
        public string PaymentType { get; set; }
        public string Comments { get; set; }
        public string Note { get; set; }
        public string WaterMark { get; set; } = "";

        public bool IsVoid { get; set; }
        public bool IsReprint { get; set; }
        public bool IsMoveTable { get; set; }
        public bool IsPreview { get; set; }
        public bool IsHideQtyComboSet { get; set; }
        public bool OpenDrawer { get; set; }

        public List<ReceiptItem> OrderItems { get; set; } = new List<ReceiptItem>();
        /// <summary>
        /// Null unless set, unlike OrderItems, which starts as an empty list; Reference, OrderTaker
        /// and WaterMark likewise start as empty strings rather than null.
        /// </summary>
        public List<NameValue> CustomHeaders { get; set; }
        public List<NameValue> CustomFooters { get; set; }

        public decimal SubTotal { get; set; }
        public decimal Discount { get; set; }
        public string DiscountText { get; set; }
        public DiscountRequest DiscountRequest { get; set; }
        public decimal ServiceCharge { get; set; }
        public string ServiceChargeText { get; set; }
        /// <summary>
        /// The kitchen copy tests treat this as a percent: 10 gives 21.00 of service on a 210.00
        /// subtotal.
        /// </summary>
        public decimal ServiceValue { get; set; }
        public decimal CardCharge { get; set; }
        public string CardChargeText { get; set; }
        public decimal Vat { get; set; }
        public decimal VatValue { get; set; }
        public VatType VatMode { get; set; }
        public decimal Rounding { get; set; }
        public decimal GrandTotal { get; set; }
        public decimal AccumulateGrandTotal { get; set; }
        public decimal PreviousGrandTotal { get; set; }
        public decimal Received { get; set; }
        public decimal Change { get; set; }

        public object Clone()
        {
            // MemberwiseClone copies references, so without the next line both receipts would
            // share one OrderItems list.
            var clone = (Receipt)MemberwiseClone();
            clone.OrderItems = new List<ReceiptItem>(OrderItems);
            return clone;
        }
    }
}
