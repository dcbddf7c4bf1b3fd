/*
 * Adapts a CefSharp IWebBrowser from the provider to IEmbeddedWebBrowser. Navigation commands are
 * silently dropped while the browser is disposed or not yet initialized. Each time a load
 * finishes, AddressChanged fires with the address read through UiDispatcher. Dispose unhooks the
 * load handler, then disposes the request context and the browser.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CefSharp;
using LanlaZa.DentalDesktop.EmbeddedBrowser;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using LanlaZa.DentalDesktop.WebBrowserApi;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;
using LanlaZa.DentalDesktop.WebBrowserApi.NavigationEventArgs;

namespace App.Browsing {
	internal sealed class CefEmbeddedBrowser : IEmbeddedWebBrowser, IBrowserNavigation, IDisposable {
		private readonly IWebBrowser webBrowser;
		private readonly IBrowserProvider provider;

		private readonly WebBrowserBehavior browserBehavior;

		/// <summary>
		/// Handlers receive the CefSharp browser as the sender, not this wrapper.
		/// </summary>
		public event EventHandler<NavigateEventArgs> AddressChanged;


		internal  CefEmbeddedBrowser(IBrowserProvider browserProvider) {
			provider = browserProvider ?? throw new ArgumentNullException(nameof(browserProvider));
			
			webBrowser = browserProvider.GetBrowser();
			// This subscription is removed again in Dispose.
			webBrowser.LoadingStateChanged += OnLoadingStateChanged;

			browserBehavior = new WebBrowserBehavior(webBrowser);
		}

		public bool IsDisposed {
			get {
				return webBrowser.IsDisposed;
			}
		}

		public bool IsBrowserInitialized {
			get {
				return webBrowser.IsBrowserInitialized;
			}
		}

		public string Address {
			get {
				// The address is read inside UiDispatcher.Invoke, and that call's result is
				// returned.
				return UiDispatcher.Invoke(() => webBrowser.Address);
			}
		}

		public IBrowserBehavior GetBehavior() {
			return browserBehavior;
		}

		public IBrowserFrame GetMainFrame() {
			// Each call gives a new wrapper. Disposing it disposes the underlying CEF frame.
			return new BrowserFrame(webBrowser.GetMainFrame());
		}

		public void Navigate(string url) {
			// URLs sent before initialization are dropped, not queued. Callers can await
			// WaitInitializedAsync first.
			if (IsDisposed || !IsBrowserInitialized) {
				return;
			}

			webBrowser.Load(url);
		}

		public void Back() {
			// Back is also skipped when the history has nothing to go back to. Forward has the
			// same check.
			if (!IsDisposed && IsBrowserInitialized && webBrowser.CanGoBack) {
				webBrowser.Back();
			}
		}

		public void Forward() {
			if (!IsDisposed && IsBrowserInitialized && webBrowser.CanGoForward) {
				webBrowser.Forward();
			}
		}

		public void Refresh() {
			if (!IsDisposed && IsBrowserInitialized) {
				webBrowser.Reload();
			}
		}

		public void Stop() {
			if (!IsDisposed && IsBrowserInitialized) {
				webBrowser.Stop();
			}
		}

		public System.Windows.UIElement GetView() {
			return provider.GetView();
		}

		public Task WaitInitializedAsync(CancellationToken token) {
			// Cancellation is checked before the initialized shortcut, so a canceled token throws
			// even when the browser is already ready.
			token.ThrowIfCancellationRequested();

			if (IsBrowserInitialized) {
				return Task.CompletedTask;
			}

			return provider.WaitForInitialization(token);
		}

		public void LoadHtml(string htmlContent, bool base64Encode) {
			if (!IsDisposed && IsBrowserInitialized) {
				webBrowser.LoadHtml(htmlContent, base64Encode);
			}
		}
		
		public void Dispose() {
			// IsDisposed comes from the CEF browser, so a second call does nothing.
			if (IsDisposed) {
				return;
			}

			webBrowser.LoadingStateChanged -= OnLoadingStateChanged;

			// The request context may be null. It is disposed before the browser.
			webBrowser.RequestContext?.Dispose();
			webBrowser.Dispose();
		}

		private void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e) {
			// Only the end of a load raises AddressChanged; the start of a load is ignored.
			if (e.IsLoading) {
				return;
			}
			AddressChanged?.Invoke(sender, new NavigateEventArgs(Address));
		}
	}
}
