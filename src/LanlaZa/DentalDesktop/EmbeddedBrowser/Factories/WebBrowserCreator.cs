/*
 * Creates embedded browsers. CEF is initialised with the given connection setup before the control
 * is built, and the control's request context comes from that same initializer.
 */
using App.Browsing;
using CefSharp.Wpf;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.View;
using LanlaZa.DentalDesktop.WebBrowserApi;
using LanlaZa.Platforms.Aora.Networking;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Factories
{
    public class WebBrowserCreator
    {
        private readonly ICefInitializer _cefInitializer;

        /// <summary>
        /// Without an argument, a new CefInitializer is used.
        /// </summary>
        public WebBrowserCreator()
            : this(new CefInitializer())
        {
        }

        public WebBrowserCreator(ICefInitializer cefInitializer)
        {
            _cefInitializer = cefInitializer;
        }

        public IEmbeddedWebBrowser CreateEmbeddedBrowser(IConnectionSetup connectionSetup)
        {
            // This UI-thread check runs before any CEF work starts.
            UiDispatcher.CheckBeginInvokeOnUI();

            _cefInitializer.InitializeCef(connectionSetup);

            // Same handler set as the window builder, with the non-anonymous request context.
            var view = new BrowserView
            {
                WebBrowserControl = new ChromiumWebBrowser
                {
                    LifeSpanHandler = new SameWindowPopupHandler(),
                    MenuHandler = new NoContextMenuHandler(),
                    JsDialogHandler = new JsAlertHandler(),
                    RequestContext = _cefInitializer.CreateRequestContext(false)
                }
            };

            return new CefEmbeddedBrowser(new WebBrowserProvider(view));
        }
    }
}
