using System.Windows;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Providers
{
    /// <summary>
    /// Builds a view for an HTTP status code or an engine error code, with any number of action buttons.
    /// </summary>
    public interface ICefErrorPageProvider
    {
        UIElement GetErrorView(int errorCode, params IActionButtonInfo[] buttons);
    }
}
