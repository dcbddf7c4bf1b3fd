/*
 * Supplies the print button for a browser address. Each call creates a new printer wrapper that
 * the button and its fallback action share. That action asks the user whether to open the
 * devices-and-printers settings.
 */
using System;
using LanlaZa.Dental.DentalDesktop.Framework.ModuleAPI;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;
using LanlaZa.DentalDesktop.DockFrame.API.Providers;
using LanlaZa.DentalDesktop.EmbeddedBrowser;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Wrappers;

namespace App.Browsing
{
    internal sealed class PrintAwareButtonFactory : IButtonInfoProvider
    {
        private readonly IAppServicesUI _appServicesUi;

        public PrintAwareButtonFactory(IAppServicesUI appServicesUi)
        {
            _appServicesUi = appServicesUi;
        }

        public IButtonInfo GetButtonInfo(Uri address)
        {
            var printer = new DevicesAndPrintersWrapper();

            // The lambda captures the same printer instance that was passed to the button.
            return new PrintButtonInfo(new IconProvider(), printer, address, () => ShowPrintingDialogWindow(printer));
        }

        private void ShowPrintingDialogWindow(IDevicesAndPrintersWrapper printer)
        {
            // Only a Yes answer opens the settings. Any other result does nothing.
            if (_appServicesUi.ShowMessageBox(Strings.CaseCanNotBePrintedMessage,
                    System.Windows.MessageBoxButton.YesNo, Strings.CaseCanNotBePrintedTitle, string.Empty, false) == System.Windows.MessageBoxResult.Yes)
            {
                printer.ShowDevicesAndPrintersSettings();
            }
        }
    }
}
