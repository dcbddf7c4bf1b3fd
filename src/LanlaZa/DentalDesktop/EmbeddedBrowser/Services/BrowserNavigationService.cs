/*
 * Drives the embedded Chromium browser for the frame's navigation. NavigateAsync first asks the
 * frame's default navigation service to show the browser view and waits for the WPF browser to
 * initialize. It then loads, reloads or moves through history and waits for the page to finish.
 * The result is settled by local event handlers that share one TaskCompletionSource and one
 * Unregister helper, so whichever event comes first decides the result and the handlers are
 * detached. The history queries and cleanup check the provider's disposal flag before they touch
 * the browser.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Navigation;
using App.Browsing;
using CefSharp;
using JetBrains.Annotations;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using Log = LanlaZa.ErrorHandling.Log;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Services
{
    /// <inheritdoc cref="IBrowserNavigationService" />
    [PublicAPI]
    public sealed class BrowserNavigationService : IBrowserNavigationService
    {
        private readonly IBrowserProvider _browserProvider;
        private readonly INavigator _navigator;

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserNavigationService"/> class.
        /// </summary>
        /// <param name="browserProvider">The web browser.</param>
        /// <param name="navigator">The navigator.</param>
        public BrowserNavigationService(
            IBrowserProvider browserProvider,
            INavigator navigator)
        {
            _browserProvider = browserProvider;
            _navigator = navigator;
        }

        /// <inheritdoc cref="INavigationService"/>
        public async Task<bool> NavigateAsync(
            object content,
            NavigationMode navigationMode,
            CancellationToken token)
        {
            // The browser is fetched on the UI thread; after the ConfigureAwait(false) awaits
            // below, the rest of this method may continue on a pool thread.
            IWebBrowser browser = UiDispatcher.Invoke(_browserProvider.GetBrowser);
            // The completion source settles once, on whichever comes first: the main frame's
            // FrameLoadEnd, the end of loading, or cancellation.
            var taskCompletionSource = new TaskCompletionSource<bool>(token);
            var registration = default(CancellationTokenRegistration);

            try
            {
                if(browser.IsDisposed)
                {
                    return false;
                }

                // The browser view is shown in the frame before any page is loaded; if the frame
                // reports it unavailable, no load is started.
                bool isAvailable = await _navigator.GetDefaultNavigationService().NavigateAsync(
                    _browserProvider.GetView(),
                    navigationMode,
                    token).ConfigureAwait(false);

                if(!isAvailable)
                {
                    return false;
                }

                // Only a WPF ChromiumWebBrowser can report initialization, so any other browser
                // ends here with false.
                bool isInitialized = await WaitForInitialization(browser, token).ConfigureAwait(false);
                if(!isInitialized)
                {
                    return false;
                }

                // Checked again because the browser can be disposed while the two awaits above are
                // pending.
                if(browser.IsDisposed)
                {
                    return false;
                }

                // A relative or malformed string makes new Uri throw a UriFormatException, which
                // the general catch logs before returning false.
                Uri uri = GetUri(content);

                // On cancellation the handlers are detached and the completion source is
                // cancelled. The await below then throws a TaskCanceledException, which the
                // OperationCanceledException catch turns into false.
                registration = token.Register(() =>
                {
                    Unregister();
                    taskCompletionSource.TrySetCanceled();
                });

                // Handlers are attached before Navigate starts, so a load that finishes quickly is
                // still observed.
                browser.FrameLoadEnd += BrowserOnFrameLoadEnd;
                browser.LoadingStateChanged += BrowserOnLoadingStateChanged;

                Navigate(browser, uri, navigationMode);

                return await taskCompletionSource.Task.ConfigureAwait(false);
            }
            catch(OperationCanceledException)
            {
                return false;
            }
            catch(Exception exception)
            {
                Log.Error(exception);
                return false;
            }
            finally
            {
                // Runs on every exit path so the handlers and the token registration never
                // outlive this call.
                Unregister();
                registration.Dispose();
            }

            void BrowserOnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
            {
                // Sub-frames that finish first do not settle the main page's result.
                if(!e.Frame.IsMain)
                {
                    return;
                }

                Unregister();

                // Any status below 400 counts as success: 200 or 304 gives true, while 404 or 500
                // gives false.
                taskCompletionSource.TrySetResult(e.HttpStatusCode < 400);
            }

            void BrowserOnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
            {
                if(e.IsLoading)
                {
                    return;
                }

                Unregister();
                // If loading stops before a main-frame FrameLoadEnd has settled the result,
                // success means only that the main frame has a URL; an empty URL gives false.
                taskCompletionSource.TrySetResult(!string.IsNullOrEmpty(e.Browser.MainFrame.Url));
            }

            void Unregister()
            {
                browser.FrameLoadEnd -= BrowserOnFrameLoadEnd;
                browser.LoadingStateChanged -= BrowserOnLoadingStateChanged;
            }
        }

        /// <inheritdoc cref="INavigationService"/>
        public bool CanRefresh() => true;

        /// <inheritdoc cref="INavigationService"/>
        public bool CanGoForward()
        {
            // The provider's disposal flag is checked first, so a disposed browser is never
            // queried.
            if(_browserProvider.IsBrowserDisposed)
            {
                return false;
            }

            IWebBrowser browser = _browserProvider.GetBrowser();

            // The && calls GetBrowser() only after the browser is initialized; before that,
            // forward navigation reports false.
            return browser.IsBrowserInitialized && browser.GetBrowser().CanGoForward;
        }

        /// <inheritdoc cref="INavigationService"/>
        public bool CanGoBack()
        {
            if(_browserProvider.IsBrowserDisposed)
            {
                return false;
            }

            IWebBrowser browser = _browserProvider.GetBrowser();

            // Same rule as CanGoForward: an uninitialized browser cannot go back.
            return browser.IsBrowserInitialized && browser.GetBrowser().CanGoBack;
        }

        /// <inheritdoc cref="IBrowserNavigationService"/>
        public void CleanupBrowser()
        {
            if(_browserProvider.IsBrowserDisposed)
            {
                return;
            }

            // Disposal is dispatched to the UI thread, the same thread NavigateAsync uses to fetch
            // the browser.
            UiDispatcher.Invoke(_browserProvider.GetBrowser().Dispose, false);
        }

        private static Uri GetUri(object content)
        {
            // A Uri passes through unchanged, a string is parsed as an absolute URI, and any other
            // content yields null.
            return content as Uri ?? (content is string uriString ? new Uri(uriString) : null);
        }

        private static Task<bool> WaitForInitialization(IWebBrowser webBrowser, CancellationToken token)
        {
            if(webBrowser is CefSharp.Wpf.ChromiumWebBrowser browser)
            {
                return BrowserInitializationExtensions.WaitForBrowserInitialization(browser, token);
            }

            return Task.FromResult(false);
        }

        private void Navigate(IWebBrowser webBrowser, Uri uri, NavigationMode navigationMode)
        {
            // Before any page has loaded, the main frame URL is not an absolute URI, for example
            // an empty string, so Back, Forward or Refresh would have no page to act on; the
            // request becomes a fresh load of uri instead.
            if(IsEmptyURL(webBrowser))
            {
                navigationMode = NavigationMode.New;
            }

            switch(navigationMode)
            {
                case NavigationMode.New:
                    webBrowser.Load(uri.ToString());
                    break;
                case NavigationMode.Refresh:
                    webBrowser.Reload();
                    break;
                case NavigationMode.Back:
                    webBrowser.Back();
                    break;
                case NavigationMode.Forward:
                    webBrowser.Forward();
                    break;
            }
        }

        private static bool IsEmptyURL(IWebBrowser webBrowser)
        {
            return !Uri.TryCreate(webBrowser.GetBrowser().MainFrame.Url, UriKind.Absolute, out _);
        }
    }
}
