using System;
using System.Windows;
using System.Windows.Threading;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser
{
    /// <summary>
    /// Runs work on the WPF application's UI thread.
    /// </summary>
    public static class UiDispatcher
    {
        private static Dispatcher Dispatcher => Application.Current.Dispatcher;

        /// <summary>
        /// Runs the action and waits for it; when forceQueue is false and the caller is already on
        /// the UI thread, it runs at once instead of going through the dispatcher queue.
        /// </summary>
        public static void Invoke(Action action, bool forceQueue)
        {
            if (!forceQueue && Dispatcher.CheckAccess())
            {
                action();
                return;
            }

            Dispatcher.Invoke(action, DispatcherPriority.Normal);
        }

        public static T Invoke<T>(Func<T> func)
        {
            return Dispatcher.CheckAccess() ? func() : Dispatcher.Invoke(func);
        }

        /// <summary>
        /// Starts the action without waiting; when forceQueue is true it is always queued, so it runs
        /// after the work in hand.
        /// </summary>
        public static void BeginInvoke(Action action, bool forceQueue)
        {
            if (!forceQueue && Dispatcher.CheckAccess())
            {
                action();
                return;
            }

            Dispatcher.BeginInvoke(action);
        }

        public static void CheckBeginInvokeOnUI()
        {
            if (!Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("This call must be made on the UI thread.");
            }
        }
    }
}
