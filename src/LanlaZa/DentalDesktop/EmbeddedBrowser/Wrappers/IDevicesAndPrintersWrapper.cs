using System;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Wrappers
{
    /// <summary>
    /// Wrapper interface for operations related to printers.
    /// </summary>
    public interface IDevicesAndPrintersWrapper
    {
        /// <summary>
        /// Checks if the default printer is set.
        /// </summary>
        /// <returns>True if default printer is set otherwise returns false.</returns>
        bool IsDefaultPrinterSet();

        /// <summary>
        /// Shows the devices and printers settings.
        /// </summary>
        void ShowDevicesAndPrintersSettings();

        /// <summary>
        /// Prints the html document.
        /// </summary>
        /// <param name="uri">URI of the html document.</param>
        void PrintHtmlDocument(Uri uri);
    }
}
