/*
 * Request body holding a list of printer numbers as integers.
 */
using System.Collections.Generic;

namespace PrintServiceV2.Model
{
    public class MakeSoundPrinter
    {
        public List<int> Printers { get; set; }
    }
}
