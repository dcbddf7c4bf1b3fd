// Stand-in for the host application's browser contract, which the library implements; see README.
using LanlaZa.DentalDesktop.WebBrowserApi.Builders;

namespace LanlaZa.DentalDesktop.WebBrowserApi.Factories
{
    public interface IWebBrowserFactory
    {
        IWebBrowserWindowBuilder CreateBrowserWindow();

        IEmbeddedWebBrowser CreateEmbeddedBrowser();
    }
}
