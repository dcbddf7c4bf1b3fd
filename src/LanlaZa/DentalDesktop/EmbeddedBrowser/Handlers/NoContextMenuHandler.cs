/*
 * Removes the browser's context menu by clearing all of its items before it is shown.
 */
using CefSharp;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers
{
    public sealed class NoContextMenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // With an empty model there is nothing for CEF to show.
            model.Clear();
        }

        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            // Returning false leaves commands to default handling, and after the clear no items
            // remain.
            return false;
        }

        public void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
            
        }

        public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // Returning false leaves display to CEF, which has an empty model to work with.
            return false;
        }
    }
}
