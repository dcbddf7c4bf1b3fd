/*
 * A frame handler that runs a given action when the dock frame closes and does nothing when it
 * opens.
 */
using System;
using LanlaZa.DentalDesktop.DockFrame.API;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Handlers;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers
{
    public class BrowserFrameHandler : IFrameHandler
    {
        private readonly Action _close;

        public BrowserFrameHandler(Action onClose)
        {
            _close = onClose;
        }

        public void HandleClose(IDockFrame dockFrame, IDockPage currentPage)
        {
            // A null action is allowed and makes closing do nothing.
            _close?.Invoke();
        }
        public void HandleOpen(IDockFrame dockFrame, IDockPage currentPage)
        {
        }
    }
}
