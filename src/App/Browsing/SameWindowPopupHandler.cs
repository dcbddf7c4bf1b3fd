/*
 * Keeps popups inside the current browser: a request to open a new window loads the target address
 * in the same control.
 */
using CefSharp;

namespace App.Browsing
{
    internal sealed class SameWindowPopupHandler : ILifeSpanHandler
    {
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
            ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // Returning true cancels the popup, so no new browser is handed back and the target
            // URL is loaded in the current control.
            newBrowser = null;
            chromiumWebBrowser.Load(targetUrl);

            return true;
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        /// <summary>
        /// Returning false lets the browser close normally.
        /// </summary>
        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            return false;
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }
}
