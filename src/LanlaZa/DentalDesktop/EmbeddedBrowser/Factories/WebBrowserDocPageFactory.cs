/*
 * A dock page factory that keeps a virtual keyboard provider and rejects a null provider at
 * construction.
 */
using System;
using LanlaZa.DentalDesktop.DockFrame.API.Factories;
using LanlaZa.DentalDesktop.FrameworkInternalApi;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Factories
{
    public class WebBrowserDocPageFactory : DockPageFactory
    {
        private readonly IVirtualKeyboardProvider _virtualKeyboardProvider;

        public WebBrowserDocPageFactory(IVirtualKeyboardProvider virtualKeyboardProvider)
        {
            _virtualKeyboardProvider = virtualKeyboardProvider ?? throw new ArgumentNullException(nameof(virtualKeyboardProvider));
        }
    }
}
