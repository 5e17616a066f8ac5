/*
 * Shared base for print request models. It carries watermark text and ten header and ten footer
 * lists of name/value drawing commands. Each list is read by HelperDrawFromNameValues, where a
 * null list simply draws nothing. JobOrderServiceBase draws the headers before the items and the
 * footers after them.
 */
using System.Collections.Generic;
using PrintService.Model;

namespace PrintServiceV2.Model
{
    public class BaseModel
    {
        public string WaterMark { get; set; }

        /// <summary>
        /// Headers are drawn in numeric order, 1 through 10, each followed by a blank line.
        /// </summary>
        public List<NameValue> CustomHeaders1 { get; set; }
        public List<NameValue> CustomHeaders2 { get; set; }
        public List<NameValue> CustomHeaders3 { get; set; }
        public List<NameValue> CustomHeaders4 { get; set; }
        public List<NameValue> CustomHeaders5 { get; set; }
        public List<NameValue> CustomHeaders6 { get; set; }
        public List<NameValue> CustomHeaders7 { get; set; }
        public List<NameValue> CustomHeaders8 { get; set; }
        public List<NameValue> CustomHeaders9 { get; set; }
        public List<NameValue> CustomHeaders10 { get; set; }

        /// <summary>
        /// Footers are drawn after the items, also in order 1 through 10.
        /// </summary>
        public List<NameValue> CustomFooters1 { get; set; }
        public List<NameValue> CustomFooters2 { get; set; }
        public List<NameValue> CustomFooters3 { get; set; }
        public List<NameValue> CustomFooters4 { get; set; }
        public List<NameValue> CustomFooters5 { get; set; }
        public List<NameValue> CustomFooters6 { get; set; }
        public List<NameValue> CustomFooters7 { get; set; }
        public List<NameValue> CustomFooters8 { get; set; }
        public List<NameValue> CustomFooters9 { get; set; }
        public List<NameValue> CustomFooters10 { get; set; }
    }
}
