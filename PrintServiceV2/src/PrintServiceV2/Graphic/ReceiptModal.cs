/*
 * Holds the parts of a receipt layout as plain settable properties: strings for the shop name,
 * headers and footers, two images, and lists of NameValue groups for the tabular sections.
 */
using PrintService.Model;
using System.Collections.Generic;
using System.Drawing;

namespace PrintServiceV2.Graphic
{
    class ReceiptModal
    {

        public string UniqueId { get; set; }
        /// <summary>
        /// Each outer entry is one inner list of NameValue pairs. No property has an initializer,
        /// so all of them start null.
        /// </summary>
        public List<List<NameValue>> Top { get; set; }
        public Image Logo { get; set; }
        public string ShopName { get; set; }
        public string Header1 { get; set; }
        public string Header2 { get; set; }
        public List<List<NameValue>> CustomHeaders { get; set; }
        public List<List<NameValue>> Items { get; set; }
        public List<List<NameValue>> Summary { get; set; }
        public List<List<NameValue>> CustomFooters { get; set; }
        public Image LogoFooter { get; set; }
        public string Footer1 { get; set; }
        public string Footer2 { get; set; }
        public List<List<NameValue>> Bottoms { get; set; }
    }
}
