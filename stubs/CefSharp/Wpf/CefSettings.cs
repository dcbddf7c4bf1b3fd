// Stand-in for the browser engine (CefSharp.Wpf): the WPF process settings; see README.
namespace CefSharp.Wpf
{
    public class CefSettings : CefSettingsBase
    {
    }
}
