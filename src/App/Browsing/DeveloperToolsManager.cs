/*
 * Opens and closes the engine's developer tools for one browser, and does nothing once that
 * browser is disposed.
 */
using CefSharp;
using LanlaZa.DentalDesktop.WebBrowserApi;
using System;

namespace App.Browsing
{
    internal class DeveloperToolsManager : IDeveloperToolsManager
    {
        private readonly IWebBrowser webBrowser;

        public DeveloperToolsManager(IWebBrowser browser)
        {
            webBrowser = browser ?? throw new ArgumentNullException("webBrowser");
        }

        public void ShowDeveloperTools()
        {
            if (webBrowser.IsDisposed)
            {
                return;
            }

            // Showing the tools also needs an initialized browser and quietly does nothing
            // otherwise; closing has no such check.
            if (webBrowser.IsBrowserInitialized)
            {
                webBrowser.ShowDevTools();
            }
        }

        public void CloseDeveloperTools()
        {
            if (webBrowser.IsDisposed)
            {
                return;
            }

            webBrowser.CloseDevTools();
        }
    }
}
