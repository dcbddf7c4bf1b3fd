using System;
using System.Collections.Generic;
using CefSharp;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers
{
    /// <summary>
    /// Sometimes the WebHelp will display a JS alert shortly after shutting down the dentalDesktop client, resulting in the JS alert being shown 
    /// during the shutdown. It is probably a bug that this is possible - however the simple resolution is to simply drop these alerts.
    /// 
    /// This class has a hard-coded list of the message for first JS alert in Webhelp that we need to suppress. 
    /// </summary>
    public class JsAlertHandler : IJsDialogHandler
    {
        /// <summary>
        /// Matching is exact and case-sensitive; any change in wording or language lets the alert
        /// through.
        /// </summary>
        private static readonly HashSet<string> Messages = new HashSet<string>
        {
            "WebHelp has detected that your display is set to 16 colors. For full WebHelp support, please set your display to use 256 or more colors.",
            "WebHelp ha detectado que su pantalla es de 16 colores. Para una compatibilidad completa con WebHelp, configure su pantalla para usar 256 o más colores.",
            "WebHelp a détecté que votre écran était réglé sur 16 couleurs. Pour le support WebHelp, veuillez régler votre écran sur 256 couleurs ou plus.",
            "WebHelp stellte fest, dass Ihre Anzeige auf 16 Farben eingestellt ist. Zur vollen WebHelp-Unterstützung stellen Sie bitte Ihre Anzeige auf mindestens 256 Farben ein."
        };

        public bool OnJSDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, CefJsDialogType dialogType,
            string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            // Confirm and prompt dialogs always get CEF's default handling.
            if (dialogType != CefJsDialogType.Alert)
            {
                return false;
            }

            if (!Messages.Contains(messageText))
            {
                return false;
            }

            // Only listed alerts are dismissed silently; returning true tells CEF the dialog was
            // handled.
            callback.Continue(true);
            return true;
        }

        public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
        {
            // False keeps CEF's default before-unload dialog.
            return false;
        }

        public void OnResetDialogState(IWebBrowser chromiumWebBrowser, IBrowser browser)
        { }

        public void OnDialogClosed(IWebBrowser chromiumWebBrowser, IBrowser browser)
        { }
    }
}
