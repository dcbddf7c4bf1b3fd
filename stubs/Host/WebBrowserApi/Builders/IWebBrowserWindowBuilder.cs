// Stand-in for the host application's browser contract, which the library implements; see README.
namespace LanlaZa.DentalDesktop.WebBrowserApi.Builders
{
    public interface IWebBrowserWindowBuilder
    {
        IWebBrowserWindowBuilder WithTitle(string title);

        IWebBrowserWindowBuilder WithHomeAddress(string homeAddress);

        IWebBrowserWindowBuilder WithAddress(string address);

        IWebBrowserWindowBuilder AsAnonymous();

        IWebBrowserWindow Get();
    }
}
