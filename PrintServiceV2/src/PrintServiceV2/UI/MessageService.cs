/*
 * Shows a short-lived status message in UI elements registered beforehand through setContainer and
 * SetMessageContainer. SetMessage sets the text, makes the container visible and starts a timer
 * that collapses it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PrintServiceV2
{
    public class MessageService
    {
        private static MessageService _messageService;
        private static StackPanel _messageContainer;
        private static TextBlock _message;
        private static IDisposable _hideTimer;

        public static MessageService GetInstance()
        {
            if (_messageService == null)
            {
                _messageService = new MessageService();
            }

            return _messageService;
        }

        public static void SetMessage(string message, int seconds = 7000)
        {
            _message.Dispatcher.Invoke(() =>
            {
                _message.Text = message;
                _messageContainer.Visibility = Visibility.Visible;
            });
            // The previous timer is disposed before the new one is stored, so _hideTimer only ever
            // holds the latest timer.
            _hideTimer?.Dispose();
            _hideTimer = EasyTimer.SetTimeout(HideMessage, seconds);
        }

        public static void  HideMessage()
        {
            // Dispatcher.Invoke lets the timer callback change visibility even when it runs off
            // the UI thread.
            _messageContainer.Dispatcher.Invoke(() => _messageContainer.Visibility = Visibility.Collapsed);
        }

        public static void setContainer(StackPanel messageContainer)
        {
            _messageContainer = messageContainer;
        }

        public static void SetMessageContainer(TextBlock message)
        {
            _message = message;
        }

    }
}
