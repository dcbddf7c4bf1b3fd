using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CefSharp.Wpf;
using LanlaZa.DentalDesktop.EmbeddedBrowser;

namespace App.Browsing
{
    [ExcludeFromCodeCoverage]
    internal static class BrowserInitializationExtensions
    {
        /// <summary>
        /// Completes when the browser is initialized, is cancelled, or fails if already disposed.
        /// </summary>
        public static Task<bool> WaitForBrowserInitialization(this ChromiumWebBrowser browser, CancellationToken token)
        {
            if (browser.IsDisposed)
            {
                return Task.FromException<bool>(new ObjectDisposedException("webBrowser"));
            }

            // Already initialized browsers finish at once without subscribing.
            if (browser.IsBrowserInitialized)
            {
                return Task.FromResult(true);
            }

            if (token.IsCancellationRequested)
            {
                return Task.FromCanceled<bool>(token);
            }

            var completionSource = new TaskCompletionSource<bool>();
            DependencyPropertyChangedEventHandler onInitializedChanged = null;
            // Cancelling later ends the task even if the event never fires, and detaches the
            // handler on the UI thread, queued after the subscription below.
            var registration = token.Register(() =>
            {
                completionSource.TrySetCanceled();
                UiDispatcher.BeginInvoke(() => browser.IsBrowserInitializedChanged -= onInitializedChanged, true);
            });

            onInitializedChanged = (sender, args) =>
            {
                // Events after disposal are ignored, so the handler stays attached and the task
                // stays pending unless cancelled.
                if (browser.IsDisposed)
                {
                    return;
                }

                // Unsubscribes first so only one result is set.
                browser.IsBrowserInitializedChanged -= onInitializedChanged;
                // A cancellation that set the task first releases nothing here, so it is not
                // waited for.
                if (completionSource.TrySetResult(browser.IsBrowserInitialized))
                {
                    registration.Dispose();
                }
            };

            // Subscription happens on the UI thread; a change that landed before it is caught by
            // the check that follows.
            UiDispatcher.BeginInvoke(() =>
            {
                browser.IsBrowserInitializedChanged += onInitializedChanged;
                if (browser.IsBrowserInitialized)
                {
                    onInitializedChanged(browser, default(DependencyPropertyChangedEventArgs));
                }
            }, true);

            return completionSource.Task;
        }
    }
}
