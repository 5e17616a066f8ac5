/*
 * A single log entry stamped with its creation time. ToString renders the time in the current
 * culture's long time pattern, then four spaces and the title, e.g. "14:05:09    Start Running
 * Printer Interface." under an en-GB culture.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace PrintServiceV2
{
    public class logItem
    {
        public DateTime TimeStamp { get; set; }
        public String Title { get; set; }
        public logClass Status { get; set; }

        public logItem()
        {
            TimeStamp = DateTime.Now;
        }

        public logItem(string title)
        {
            Title = title;
            TimeStamp = DateTime.Now;
        }

        public override string ToString()
        {

            return this.TimeStamp.ToString("T") + "    " + Title;
        }
    }

}
