/*
 * Lazily creates one browser view on first use, and creating it initialises CEF with the
 * application's connection setup first. Once the browser has been disposed, GetView throws.
 * GetBrowser instead builds a replacement control with the same handlers and puts it into the same
 * view. The view therefore outlives each browser placed in it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using App.Browsing;
using CefSharp;
using CefSharp.Wpf;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.View;
using LanlaZa.Platforms.Aora;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Providers
{
    public sealed class BrowserProvider : IBrowserProvider
    {
        private readonly ICefInitializer _cef;
        private readonly Lazy<BrowserView> _view;

        public BrowserProvider(ICefInitializer cef)
        {
            _cef = cef;
            _view = new Lazy<BrowserView>(CreateBrowserView);
        }

        /// <summary>
        /// Reading this forces creation of the view, and with it CEF initialisation.
        /// </summary>
        public bool IsBrowserDisposed => _view.Value.WebBrowser.IsDisposed;

        public Task WaitForInitialization(CancellationToken token)
        {
            return _view.Value.WebBrowser.WaitForBrowserInitialization(token);
        }

        public UIElement GetView()
        {
            if (IsBrowserDisposed)
            {
                throw new ObjectDisposedException(nameof(_view));
            }

            return _view.Value;
        }

        public IWebBrowser GetBrowser()
        {
            // A disposed browser is replaced in place, so later calls return the new control.
            if (IsBrowserDisposed)
            {
                var browser = CreateChromiumWebBrowser();

                _view.Value.WebBrowserControl = browser;

                return browser;
            }

            return _view.Value.WebBrowser;
        }

        private BrowserView CreateBrowserView()
        {
            // CEF is initialised first, because CreateChromiumWebBrowser takes its request context
            // from the same initializer.
            _cef.InitializeCef(ApplicationServices.ConnectionSetup);
            return new BrowserView
            {
                WebBrowserControl = CreateChromiumWebBrowser()
            };
        }

        private ChromiumWebBrowser CreateChromiumWebBrowser()
        {
            return new ChromiumWebBrowser
            {
                LifeSpanHandler = new SameWindowPopupHandler(),
                MenuHandler = new NoContextMenuHandler(),
                JsDialogHandler = new JsAlertHandler(),
                RequestContext = _cef.CreateRequestContext(false)
            };
        }
    }
}
