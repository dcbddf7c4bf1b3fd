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
            // Cancelling later ends the task even if the event never fires.
            token.Register(() => completionSource.TrySetCanceled());

            DependencyPropertyChangedEventHandler onInitializedChanged = null;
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
                completionSource.TrySetResult(browser.IsBrowserInitialized);
            };

            // Subscription happens on the UI thread; a change before it lands is missed.
            UiDispatcher.BeginInvoke(() => browser.IsBrowserInitializedChanged += onInitializedChanged, true);

            return completionSource.Task;
        }
    }
}
