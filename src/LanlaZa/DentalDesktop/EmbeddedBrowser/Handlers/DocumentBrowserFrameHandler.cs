/*
 * When the frame closes, disposes the provider's current browser through the UI dispatcher, unless
 * it is already disposed.
 */
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers
{
    public class DocumentBrowserFrameHandler : BrowserFrameHandler
    {
        public DocumentBrowserFrameHandler(IBrowserProvider provider) : base(() =>
        {
            if (provider.IsBrowserDisposed)
            {
                return;
            }

            // GetBrowser runs when the frame closes, so the browser that is disposed is the one
            // current at that moment.
            UiDispatcher.BeginInvoke(provider.GetBrowser().Dispose, false);
        })
        {}
    }
}
