/*
 * Wraps System.Timers.Timer to run a callback either repeatedly (SetInterval) or once (SetTimeout,
 * with AutoReset false). The returned IDisposable is the running timer, and disposing it stops it.
 * Callbacks run on a thread-pool thread, not on the caller's thread.
 */
namespace PrintServiceV2
{
    using System;
    using System.Timers;

    public static class EasyTimer
    {
        public static IDisposable SetInterval(Action method, int delayInMilliseconds)
        {
            var timer = new Timer(delayInMilliseconds);
            timer.Elapsed += (source, e) => method();
            timer.Enabled = true;
            timer.Start();

            return timer;
        }

        public static IDisposable SetTimeout(Action method, int delayInMilliseconds)
        {
            var timer = new Timer(delayInMilliseconds) { AutoReset = false };
            timer.Elapsed += (source, e) => method();
            timer.Enabled = true;
            timer.Start();

            return timer;
        }
    }
}
