using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Services
{
    /// <summary>
    /// Defines an INavigationService with ability to cleanup the instance of browser.
    /// </summary>
    public interface IBrowserNavigationService: INavigationService
    {
        /// <summary>
        /// Cleans up the instance of browser.
        /// </summary>
        void CleanupBrowser();
    }
}
