/*
 * Payload for a free-form printout: two titles, then any number of header lists and footer lists.
 * CustomPrintPaperV2Graphic draws them in that order and skips null inner lists.
 */
using System.Collections.Generic;
using PrintService.Model;

namespace PrintServiceV2.Model
{
    public class CustomPrintPaper
    {
        public List<List<NameValue>> CustomHeadersArrays { get; set; }
        public List<List<NameValue>> CustomFootersArrays { get; set; }
        public string UniqueId { get; set; }
        public string Title1 { get; set; }
        public string Title2 { get; set; }

    }
}
