// Stand-in for the host application's on-screen keyboard, which the host hands in; see README.
using System.Windows;

namespace LanlaZa.DentalDesktop.FrameworkInternalApi
{
    public interface IVirtualKeyboardProvider
    {
        UIElement GetKeyboardPlaceHolder();
    }
}
