/*
 * Keeps log entries in memory along with a running text copy for display. Add appends to both the
 * list and the text under Log._syncLock, then raises UpdateUiHandler so the UI can redraw. All
 * access goes through the single static instance returned by Instance.
 */
using System;
using System.Collections.Generic;
using System.Printing.IndexedProperties;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace PrintServiceV2
{
    public class LogService
    {
        private  string _sumAllLog = "";
        private List<logItem> _logList;
        public delegate void UpdateUi();
        public event UpdateUi UpdateUiHandler = null;
        private int _duplicateOrderId = 0;
        public TextBlock DuplicateOrderIdUi = null;

        private static LogService instance;
        public List<logItem> LogList
        {
            get
            {
                // Created on first read, so the getter never returns null even after null is
                // assigned.
                if (_logList == null)
                {
                    _logList = new List<logItem>();
                }

                return _logList;

            }
            set
            {
                _logList = value;
            }
        }

        public void  Add(logItem log)
        {
            lock (Log._syncLock)
            {
                // Writes go to Instance rather than this, so entries added through any LogService
                // object end up in the shared one.
                Instance.LogList.Add(log);
                Instance._sumAllLog += log.ToString();
                Instance._sumAllLog += Environment.NewLine;
                if (Instance.UpdateUiHandler != null)
                {
                    // Subscribers run while the lock is still held.
                    Instance.UpdateUiHandler();
                }
            }
        }

        public string GetLogText()
        {
            return _sumAllLog;
        }


        public LogService()
        {
        }

        public LogService Instance
        {


            get
            {
                if (instance is null)
                {
                    instance = new LogService();
                }
                return instance;
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
        public void UpdateOrderIdDuplicate(int incrementBy)
        {
      
        }
    }
}
