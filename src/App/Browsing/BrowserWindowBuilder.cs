/*
 * Builds a browser window in steps. The constructor creates a Chromium control with popup,
 * context-menu and JS-dialog handlers, wraps it in a view, and creates a window over that view,
 * which then uses the window as its data context. The fluent methods set window and browser
 * properties and return the same builder. Get should come last, because the anonymous flag is read
 * only there, when the request context is created.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CefSharp.Wpf;
using LanlaZa.DentalDesktop.EmbeddedBrowser;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.View;
using LanlaZa.DentalDesktop.WebBrowserApi;
using LanlaZa.DentalDesktop.WebBrowserApi.Builders;

namespace App.Browsing
{
    [ExcludeFromCodeCoverage]
    internal sealed class BrowserWindowBuilder : IWebBrowserWindowBuilder
    {
        private readonly ICefInitializer _cefInitializer;
        private readonly BrowserView _view;
        private readonly BrowserWindow _window;
        /// <summary>
        /// Stays false unless AsAnonymous is called, and is read only inside Get.
        /// </summary>
        private bool _isAnonymous;

        public BrowserWindowBuilder(IInstanceRegistry registry)
        {
            _cefInitializer = registry.Resolve<ICefInitializer>();
            _view = new BrowserView
            {
                WebBrowserControl = new ChromiumWebBrowser
                {
                    LifeSpanHandler = new SameWindowPopupHandler(),
                    MenuHandler = new NoContextMenuHandler(),
                    JsDialogHandler = new JsAlertHandler()
                }
            };

            // The window reaches the browser through a provider over this same view, so the window
            // and the view both refer to one control.
            _window = new BrowserWindow(new WebBrowserProvider(_view), registry);
            _view.DataContext = _window;
        }

        public IWebBrowserWindowBuilder WithTitle(string title)
        {
            _window.Title = title;
            return this;
        }

        public IWebBrowserWindowBuilder WithHomeAddress(string homeAddress)
        {
            _window.HomeAddress = homeAddress;
            return this;
        }

        public IWebBrowserWindowBuilder WithAddress(string address)
        {
            _window.IsPrintable = address.IndexOf("?print", StringComparison.InvariantCultureIgnoreCase) > 0;
            _view.WebBrowser.Address = address;
            return this;
        }

        public IWebBrowserWindowBuilder AsAnonymous()
        {
            _isAnonymous = true;
            return this;
        }

        public IWebBrowserWindow Get()
        {
            // The request context is created here from the flag as it stands at this call, so
            // AsAnonymous must come before Get to take effect.
            _view.WebBrowser.RequestContext = _cefInitializer.CreateRequestContext(_isAnonymous);
            return _window;
        }
    }
}
