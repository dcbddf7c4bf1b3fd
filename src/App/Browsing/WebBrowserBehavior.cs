/*
 * Builds the behaviour objects for a single browser at construction: a JavaScript binder over its
 * object repository, a style injector and a developer tools manager. The constructor also replaces
 * the browser's request handler with one built around the style injector. A later call can replace
 * its dialog handler.
 */
using CefSharp;
using LanlaZa.DentalDesktop.WebBrowserApi;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;
using System;

namespace App.Browsing
{
    internal sealed class WebBrowserBehavior : IBrowserBehavior
    {
        private readonly IWebBrowser webBrowserInstance;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="browser"></param>
        public WebBrowserBehavior(IWebBrowser browser)
        {
            webBrowserInstance = browser != null ? browser : throw new ArgumentNullException("webBrowser");
            JavascriptObjectBinder = new JavascriptObjectBinder(browser.JavascriptObjectRepository);
            var styleInjector = new StyleInjector();
            StyleInjector = styleInjector;
            // Any request handler set on the browser before this point is overwritten here.
            browser.RequestHandler = new StyleInjectingRequestHandler(styleInjector);
            DeveloperToolsManager = new DeveloperToolsManager(browser);
        }

        public IJavascriptObjectBinder JavascriptObjectBinder { get; }
        public IStyleInjector StyleInjector { get; }
        public IDeveloperToolsManager DeveloperToolsManager { get; }


        /// <summary>
        /// Sets the interceptor between standard browser file dialogs and framework.
        /// </summary>
        /// <param name="fileDialogInterceptor">Interceptor instance.</param>
        public void SetFileDialogInterceptor(IFileDialogInterceptor fileDialogInterceptor)
        {
            // After disposal the dialog handler is left as it is; otherwise each call installs a
            // new handler that replaces the previous one.
            if (webBrowserInstance.IsDisposed)
            {
                //The browser is disposed
                //so just do nothing.
                return;
            }

            webBrowserInstance.DialogHandler = new FileDialogHandler(fileDialogInterceptor);
        }
    }
}
