/*
 * Wraps another browser navigation service and replaces a failed page with an error view that
 * offers a Reload button. Before delegating NavigateAsync, it attaches a load-error handler that
 * stays on the browser between navigations and a frame-load-end handler that lasts only for this
 * call. On a main-frame failure, either handler detaches the load-error handler and calls
 * ShowError. ShowError builds the error view from the provider and navigates the frame's default
 * service to it, and the view's Reload button asks the navigator to refresh. The query methods
 * pass straight through, and CleanupBrowser detaches the load-error handler before the wrapped
 * service disposes the browser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;
using CefSharp;
using JetBrains.Annotations;
using LanlaZa.DentalDesktop.DockFrame.API.Actions.Fluent;
using LanlaZa.DentalDesktop.DockFrame.API.Factories;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using Log = LanlaZa.ErrorHandling.Log;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Services
{
    /// <inheritdoc cref="IBrowserNavigationService" />
    [UsedImplicitly]
    public class ErrorHandleBrowserNavigationServiceDecorator : IBrowserNavigationService
    {
        private readonly IBrowserNavigationService _browserNavigationService;
        private readonly IBrowserProvider _browserProvider;
        private readonly INavigator _navigator;
        private readonly ICefErrorPageProvider _errorPageProvider;
        private readonly IFactory<IFluentActionButtonInfo> _actionButtonFactory;
        private readonly IEnumerable<CefErrorCode> _ignoredErrorCodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorHandleBrowserNavigationServiceDecorator"/> class.
        /// </summary>
        /// <param name="browserNavigationService">The decorated navigation service.</param>
        /// <param name="browserProvider">The web browser.</param>
        /// <param name="navigator">The navigator that shows the error page and refreshes.</param>
        /// <param name="errorPageProvider">The error page provider.</param>
        /// <param name="actionButtonFactory">Makes the Reload button; the frame's own by default.</param>
        /// <param name="ignoredErrorCodes">Load errors that are no page failure; by default Aborted,
        /// raised when a new navigation cuts a load short or it turns into a download.</param>
        public ErrorHandleBrowserNavigationServiceDecorator(
            IBrowserNavigationService browserNavigationService,
            IBrowserProvider browserProvider,
            INavigator navigator,
            ICefErrorPageProvider errorPageProvider,
            IFactory<IFluentActionButtonInfo> actionButtonFactory = null,
            IEnumerable<CefErrorCode> ignoredErrorCodes = null)
        {
            _browserNavigationService = browserNavigationService;
            _browserProvider = browserProvider;
            _navigator = navigator;
            _errorPageProvider = errorPageProvider;
            _actionButtonFactory = actionButtonFactory ?? new ActionButtonFactory();
            // Aborted is ignored unless the caller supplies its own list; an empty list makes
            // every main-frame load error show the error page.
            _ignoredErrorCodes = ignoredErrorCodes ?? new[] { CefErrorCode.Aborted };
        }

        /// <inheritdoc cref="INavigationService"/>
        public async Task<bool> NavigateAsync(
            object content,
            NavigationMode navigationMode,
            CancellationToken token)
        {
            if(token.IsCancellationRequested)
            {
                return false;
            }

            IWebBrowser browser = UiDispatcher.Invoke(_browserProvider.GetBrowser);

            if(browser.IsDisposed)
            {
                return false;
            }

            // Removing the handler before adding it keeps exactly one load-error subscription,
            // since it may still be attached from an earlier call.
            browser.LoadError -= BrowserOnLoadError;
            browser.LoadError += BrowserOnLoadError;
            browser.FrameLoadEnd += BrowserOnFrameLoadEnd;

            try
            {
                return await _browserNavigationService
                    .NavigateAsync(content, navigationMode, token)
                    .ConfigureAwait(false);
            }
            finally
            {
                // Detached here too, even when navigation throws, since the handler removes itself
                // only when the main frame actually finishes loading.
                browser.FrameLoadEnd -= BrowserOnFrameLoadEnd;
            }
        }

        /// <inheritdoc cref="INavigationService" />
        public bool CanRefresh() => _browserNavigationService.CanRefresh();

        /// <inheritdoc cref="INavigationService" />
        public bool CanGoForward() => _browserNavigationService.CanGoForward();

        /// <inheritdoc cref="INavigationService" />
        public bool CanGoBack() => _browserNavigationService.CanGoBack();

        /// <inheritdoc cref="IBrowserNavigationService" />
        public void CleanupBrowser()
        {
            if(_browserProvider.IsBrowserDisposed)
            {
                return;
            }

            _browserProvider.GetBrowser().LoadError -= BrowserOnLoadError;

            _browserNavigationService.CleanupBrowser();
        }

        /// <summary>
        /// The handler is async void because it is an event handler; it awaits the page source
        /// before deciding whether to replace the page.
        /// </summary>
        private async void BrowserOnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if(!(sender is IWebBrowser browser))
            {
                return;
            }

            // Sub-frames such as embedded content neither end the wait for the page nor replace it.
            if(!e.Frame.IsMain)
            {
                return;
            }

            // Detached on the first main-frame end, so each navigation is judged only once.
            browser.FrameLoadEnd -= BrowserOnFrameLoadEnd;

            if(e.HttpStatusCode < 400)
            {
                return;
            }

            // The load-error handler is removed so the same failed load cannot raise a second
            // error page.
            browser.LoadError -= BrowserOnLoadError;

            string source = await browser.GetSourceAsync().ConfigureAwait(false);

            // A body longer than 500 characters is treated as the server's own error page and left
            // in view. For example, a 404 with a 2,000-character page stays, while a 404 with an
            // empty body is replaced by the error view for 404. The load-error handler stays off
            // until the next NavigateAsync attaches it again.
            if(source != null && source.Length > 500)
            {
                return;
            }

            ShowError(e.HttpStatusCode);
        }

        private void BrowserOnLoadError(object sender, LoadErrorEventArgs loadErrorEventArgs)
        {
            if(!IsOurError(loadErrorEventArgs))
            {
                return;
            }

            if(sender is IWebBrowser browser)
            {
                browser.LoadError -= BrowserOnLoadError;
            }

            // The numeric value of the CEF error code goes to the same error view that HTTP
            // statuses use.
            ShowError((int)loadErrorEventArgs.ErrorCode);
        }

        private bool IsOurError(LoadErrorEventArgs loadErrorEventArgs)
        {
            // Errors in sub-frames never replace the whole page.
            if(!loadErrorEventArgs.Frame.IsMain)
            {
                return false;
            }

            return !_ignoredErrorCodes.Contains(loadErrorEventArgs.ErrorCode);
        }

        private void ShowError(int errorCode)
        {
            // A new Reload button is built for each error; its command refreshes through the
            // navigator rather than through the browser.
            IFluentActionButtonInfo refreshButtonInfo = _actionButtonFactory.Create()
                 .WithActionCommand(RefreshPage)
                 .WithText(ResourceStrings.Reload);

            UIElement errorPage =_errorPageProvider.GetErrorView(errorCode, refreshButtonInfo);

            Log.WriteInfo($"Browser returned code: {errorCode}");

            // Navigation to the error page is started and not awaited, so the event handler
            // returns at once.
            _navigator.GetDefaultNavigationService().NavigateAsync(
                    errorPage,
                    NavigationMode.New,
                    CancellationToken.None)
                .ConfigureAwait(false);
        }

        private void RefreshPage()
        {
            _navigator.RefreshAsync();
        }
    }
}
