/*
 * Supplies one error page, created at construction through the UI dispatcher, with a view model
 * that each GetErrorView call refills. The error code selects a header and message from a fixed
 * table that mixes HTTP status codes and CEF error codes, and unknown codes get a generic pair.
 * The page and view model are shared, so each call overwrites what an earlier call showed.
 */
using System.Collections.Generic;
using System.Windows;
using CefSharp;
using LanlaZa.DataStructures;
using LanlaZa.DentalDesktop.DockFrame.API.Actions;
using LanlaZa.DentalDesktop.EmbeddedBrowser.View;
using LanlaZa.DentalDesktop.EmbeddedBrowser.ViewModel;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Providers
{
    public sealed class CefErrorPageProvider : ICefErrorPageProvider
    {
        private readonly ErrorInfoViewModel _errorInfo;
        private readonly ErrorPage _errorPage;

        /// <summary>
        /// Keys are HTTP status codes and CEF error codes cast to int. The two network error codes
        /// share one text pair.
        /// </summary>
        private static readonly IDictionary<int, (string header, string message)>
            map = new Dictionary<int, (string, string)>
            {
                { 400, (ResourceStrings.BadRequest, ResourceStrings.PleaseContactSupport) },
                { 401, (ResourceStrings.Unauthorized, ResourceStrings.PleaseContactSupport) },
                { 403, (ResourceStrings.Forbidden, ResourceStrings.PleaseContactSupport) },
                { 404, (ResourceStrings.Http404, ResourceStrings.PleaseTryAgainLater) },
                { 408, (ResourceStrings.RequestTimeout, ResourceStrings.PleaseTryAgainLater) },
                { 500, (ResourceStrings.InternalServerError, ResourceStrings.PleaseTryAgainLater) },
                { 503, (ResourceStrings.ServiceUnavailable, ResourceStrings.PleaseTryAgainLater) },
                {
                    (int)CefErrorCode.InternetDisconnected,
                    (ResourceStrings.NoNetworkConnection, ResourceStrings.NetworkConnectionNotAvailable)
                },
                {
                    (int)CefErrorCode.NetworkAccessDenied,
                    (ResourceStrings.NoNetworkConnection, ResourceStrings.NetworkConnectionNotAvailable)
                },
                {
                    (int)CefErrorCode.FileNotFound,
                    (DocumentationStrings.WeAreSorry, DocumentationStrings.UnableToLoadFile)
                }
            };

        public CefErrorPageProvider()
        {
            _errorInfo = new ErrorInfoViewModel();
            // The page is created through UiDispatcher.Invoke and kept for the provider's
            // lifetime.
            _errorPage = UiDispatcher.Invoke(() => new ErrorPage { DataContext = _errorInfo });
        }

        public UIElement GetErrorView(int errorCode, params IActionButtonInfo[] buttons)
        {
            var (header, message) = GetErrorMessage(errorCode);

            _errorInfo.Header = header;
            _errorInfo.UserMessage = message;
            // The raw code is shown as text, for example 404 becomes "404".
            _errorInfo.ErrorCode = errorCode.ToString();
            // Buttons from an earlier call are cleared first, so a call with no buttons shows
            // none.
            _errorInfo.Buttons.Clear();
            _errorInfo.Buttons.AddRange(buttons);

            return _errorPage;
        }

        /// <summary>
        /// For example, 404 gives Http404 with PleaseTryAgainLater, and 418, which is not in the
        /// table, gives WeAreSorry with SomethingUnexpectedHappened.
        /// </summary>
        internal static (string header, string message) GetErrorMessage(int errorCode)
        {
            if (map.TryGetValue(errorCode, out var tuple))
            {
                return tuple;
            }

            return (DocumentationStrings.WeAreSorry, DocumentationStrings.SomethingUnexpectedHappened);
        }
    }
}
