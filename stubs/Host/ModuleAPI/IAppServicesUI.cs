// Stand-in for the host application's UI services, which the host hands in; see README.
using System.Windows;

namespace LanlaZa.Dental.DentalDesktop.Framework.ModuleAPI
{
    public interface IAppServicesUI
    {
        MessageBoxResult ShowMessageBox(string message, MessageBoxButton buttons, string caption, string details, bool isWarning);
    }
}
