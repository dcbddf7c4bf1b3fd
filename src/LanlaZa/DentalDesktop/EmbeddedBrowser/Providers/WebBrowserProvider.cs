/*
 * Exposes a view that was built elsewhere, together with its browser control. The control is
 * captured once at construction, and the same instance is returned afterwards, even after it is
 * disposed.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using App.Browsing;
using CefSharp;
using CefSharp.Wpf;
using LanlaZa.DentalDesktop.EmbeddedBrowser.View;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Providers
{
    [ExcludeFromCodeCoverage]
    public class WebBrowserProvider : IBrowserProvider
    {
        private readonly BrowserView _view;
        private readonly ChromiumWebBrowser _webBrowser;

        public WebBrowserProvider(BrowserView view)
        {
            _view = view;
            // Captured once here. Later changes to the view's browser are not reflected by this
            // provider.
            _webBrowser = view.WebBrowser;
        }

        public bool IsBrowserDisposed => _webBrowser.IsDisposed;

        public Task WaitForInitialization(CancellationToken token)
        {
            return _webBrowser.WaitForBrowserInitialization(token);
        }

        public UIElement GetView()
        {
            return _view;
        }

        public IWebBrowser GetBrowser()
        {
            return _webBrowser;
        }
    }
}
