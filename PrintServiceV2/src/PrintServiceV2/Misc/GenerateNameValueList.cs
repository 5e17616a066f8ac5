/*
 * Builds a NameValue list fluently: each AddTextLine appends an entry named PrintTextLine that
 * holds the text and returns the builder, and Render returns the builder's own list, not a copy.
 */
namespace PrintServiceV2
{
    using System.Collections.Generic;

    using PrintService.Model;

    public class GenerateNameValueList
    {
        List<NameValue> list;

        public GenerateNameValueList()
        {
            this.list = new List<NameValue> ();
        }

        public List<NameValue> Render ()
        {
            return this.list;
        }

        public GenerateNameValueList AddTextLine(string text)
        {
            this.list.Add(new NameValue { Name = "PrintTextLine", Value = text });
            return this;
        }

    }
}
