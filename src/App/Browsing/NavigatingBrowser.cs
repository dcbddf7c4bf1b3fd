/*
 * Decorates an IEmbeddedWebBrowser so Navigate, Back, Forward and Refresh go through the dock
 * navigator rather than the inner browser's own history. Navigate builds a new page from the
 * factory with the URL as content. All other members forward to the inner browser unchanged. These
 * four commands are ignored once the inner browser is disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LanlaZa.DentalDesktop.DockFrame.API.Factories;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Fluent;
using LanlaZa.DentalDesktop.WebBrowserApi;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;
using LanlaZa.DentalDesktop.WebBrowserApi.NavigationEventArgs;

namespace App.Browsing {
	internal sealed class NavigatingBrowser : IEmbeddedWebBrowser, IBrowserNavigation, IDisposable {
		private readonly IEmbeddedWebBrowser innerBrowser;
		private readonly INavigator navigator;
		private readonly IFactory<IFluentDockPage> pageFactory;

		public NavigatingBrowser(IEmbeddedWebBrowser innerBrowser, INavigator navigator, IFactory<IFluentDockPage> pageFactory) {
			this.innerBrowser = innerBrowser;
			this.navigator = navigator;
			this.pageFactory = pageFactory;
		}

		public void Navigate(string url) {
			if (IsDisposed) {
				return;
			}

			// The navigator's task is not awaited, so this returns before navigation completes.
			navigator.NavigateAsync(pageFactory.Create().WithContent(url));
		}

		public void Back() {
			if (IsDisposed) {
				return;
			}

			navigator.GoBackAsync();
		}

		public void Forward() {
			if (IsDisposed) {
				return;
			}

			navigator.GoNextAsync();
		}

		public void Refresh() {
			if (IsDisposed) {
				return;
			}

			navigator.RefreshAsync();
		}

		public void Stop() {
			// There is no disposed check here; the inner browser decides what to do with Stop.
			innerBrowser.Stop();
		}

		public string Address {
			get {
				return innerBrowser.Address;
			}
		}

		/// <summary>
		/// Subscriptions go straight to the inner browser's event. Removing a handler must
		/// therefore use the same delegate that was added.
		/// </summary>
		public event EventHandler<NavigateEventArgs> AddressChanged {
			add {
				innerBrowser.AddressChanged += value;
			}
			remove {
				innerBrowser.AddressChanged -= value;
			}
		}

		public IBrowserBehavior GetBehavior() {
			return innerBrowser.GetBehavior();
		}

		public void Dispose() {
			// Disposing this also disposes the wrapped browser, which then reports IsDisposed for
			// both.
			innerBrowser.Dispose();
		}

		public IBrowserFrame GetMainFrame() {
			return innerBrowser.GetMainFrame();
		}

		public UIElement GetView() {
			return innerBrowser.GetView();
		}

		public Task WaitInitializedAsync(CancellationToken token) {
			return innerBrowser.WaitInitializedAsync(token);
		}

		public void LoadHtml(string htmlContent, bool base64Encode) {
			innerBrowser.LoadHtml(htmlContent, base64Encode);
		}

		public bool IsDisposed {
			get {
				return innerBrowser.IsDisposed;
			}
		}

		public bool IsBrowserInitialized {
			get {
				return innerBrowser.IsBrowserInitialized;
			}
		}
	}
}
