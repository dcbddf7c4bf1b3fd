using System.Windows;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Providers
{
    /// <summary>
    /// Builds a view for a given HTTP error code, with any number of action buttons.
    /// </summary>
    public interface ICefErrorPageProvider
    {
        UIElement GetErrorView(int httpErrorCode, params IActionButtonInfo[] button);
    }
}
