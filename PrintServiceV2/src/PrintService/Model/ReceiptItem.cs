/*
 * One order line: a name, a quantity held as a double, prices and discount, free-text extras, set
 * numbers, and the tags that route it to printers. Tags starts empty and Printers starts null.
 * Clone is shallow, so a clone shares both lists with the original.
 */
using System.Collections.Generic;

namespace PrintService.Model
{
    public class ReceiptItem
    {
        public string Name { get; set; }
        public double Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal ExtendedPrice { get; set; }
        public decimal Discount { get; set; }
        public string DiscountText { get; set; }
        public string ToppingList { get; set; }
        public string Comments { get; set; }
        public int MajorSet { get; set; }
        public int MinorSet { get; set; }
        public List<string> Tags { get; set; } = new List<string>();
        public List<int> Printers { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
