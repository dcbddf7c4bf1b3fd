// Stand-in for the browser engine (CefSharp): the resource request handler base class. Its
// interface method hands on to the protected virtual that derived classes override; see README.
namespace CefSharp.Handler
{
    public class ResourceRequestHandler : IResourceRequestHandler
    {
        IResponseFilter IResourceRequestHandler.GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return GetResourceResponseFilter(chromiumWebBrowser, browser, frame, request, response);
        }

        /// <summary>
        /// Null leaves the response unfiltered.
        /// </summary>
        protected virtual IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            return null;
        }
    }
}
