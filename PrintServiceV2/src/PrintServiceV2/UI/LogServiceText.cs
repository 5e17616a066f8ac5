/*
 * Collects log text in a lazily created static instance: GetInstance creates it on first use, and
 * AddLog appends to that shared instance's Text, whichever object it is called on, then raises
 * UpdateUiHandler when it has subscribers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace PrintServiceV2
{
    public class LogServiceText
    {
        public delegate void UpdateUi();

        public event UpdateUi UpdateUiHandler;

        public System.Windows.Controls.TextBlock DuplicateOrderIdUi;

        private List<logItem> _logList;

        private int _duplicateOrderId;

        public string Text { get; set; }

        private static LogServiceText _instance;

        public LogServiceText GetInstance
        {
            get
            {
                return _instance ?? (_instance = new LogServiceText());
            }
        }

        public void AddLog(string text)
        {
            // The text is appended exactly as given with no separator, so callers have to include
            // their own line breaks.
            GetInstance.Text += text;
            if (GetInstance.UpdateUiHandler != null)
            {
                GetInstance.UpdateUiHandler();   
            }
        }
    }
}
