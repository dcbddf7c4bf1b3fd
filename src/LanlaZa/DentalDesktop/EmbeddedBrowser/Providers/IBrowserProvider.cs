using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CefSharp;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Providers
{
    /// <summary>
    /// Provides access to embedded browsers.
    /// </summary>
    public interface IBrowserProvider
    {
        /// <summary>
        /// Tells whether the browser has been disposed, so callers can check before they use it.
        /// </summary>
        bool IsBrowserDisposed { get; }

        /// <summary>
        /// Waits for the browser to initialize.
        /// </summary>
        /// <param name="token">Cancelation token.</param>
        /// <returns>Task.</returns>
        Task WaitForInitialization(CancellationToken token);

        /// <summary>
        /// Returns the visual element that hosts the browser.
        /// </summary>
        UIElement GetView();

        IWebBrowser GetBrowser();
    }
}
