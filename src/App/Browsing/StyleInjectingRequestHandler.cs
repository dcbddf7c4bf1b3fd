/*
 * Routes every resource request from the browser through one StyleInjector, whatever the frame,
 * navigation or download kind.
 */
using System;
using CefSharp;
using CefSharp.Handler;

namespace App.Browsing
{
    internal class StyleInjectingRequestHandler : RequestHandler
    {
        private readonly StyleInjector _styleInjector;

        public StyleInjectingRequestHandler(StyleInjector styleInjector)
        {
            // Null is rejected here, so GetResourceRequestHandler never returns null.
            _styleInjector = styleInjector ?? throw new ArgumentNullException(nameof(styleInjector));
        }

        protected override IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling)
        {
            return _styleInjector;
        }
    }
}
