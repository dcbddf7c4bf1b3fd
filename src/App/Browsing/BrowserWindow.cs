/*
 * Builds a full-docked browser window from registry services. The constructor sets up the page
 * factory decorator, an error-handling navigation service, and a NavigatingBrowser over a
 * CefEmbeddedBrowser. Navigation on EmbeddedBrowser therefore becomes dock pages on the frame's
 * navigator. Show and ShowDialog navigate to the browser's current address before displaying the
 * frame. Close and Dispose tear down once: they close the frame, dispose the browser and complete
 * any WaitForClosingAsync task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LanlaZa.DentalDesktop.DockFrame.API;
using LanlaZa.DentalDesktop.DockFrame.API.Factories;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Fluent;
using LanlaZa.DentalDesktop.EmbeddedBrowser;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Factories;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Services;
using LanlaZa.DentalDesktop.WebBrowserApi;

namespace App.Browsing {
	internal sealed class BrowserWindow : IWebBrowserWindow, IDisposable {
		private readonly IButtonInfoProvider buttonInfoProvider;

		private readonly IFactory<IFluentDockPage> pageFactory;
		private readonly IDockFrame frame;

		/// <summary>
		/// Created by the first WaitForClosingAsync call. It becomes true on Dispose, or canceled
		/// through that first call's token.
		/// </summary>
		private TaskCompletionSource<bool> tcs;

		private readonly IEmbeddedWebBrowser browser;
		private bool disposed;
		private string title;
		private bool isPrintable;

		internal BrowserWindow(IBrowserProvider browserProvider, IInstanceRegistry serviceLocator) {
			buttonInfoProvider = serviceLocator.Resolve<IButtonInfoProvider>();

			frame = serviceLocator.Resolve<IDockFrame>();
			// The resolved frame starts with no history and no home page. Reading HomeAddress
			// before it is set dereferences a null HomePage and throws NullReferenceException.
			frame.Navigator.ClearNavigationHistory();
			frame.HomePage = null;
			var errorHandleBrowserNavigationService = new ErrorHandleBrowserNavigationServiceDecorator(
				new BrowserNavigationService(browserProvider, frame.Navigator),
				browserProvider,
				frame.Navigator,
				new CefErrorPageProvider());
			pageFactory = new BrowserPageFactoryDecorator(
				serviceLocator.Resolve<IFactory<IFluentDockPage>>(),
				errorHandleBrowserNavigationService,
				new BrowserFrameHandler(() => {
					// When the frame handler fires, the window closes first and then the
					// navigation service cleans up its browser.
					Close();
					errorHandleBrowserNavigationService.CleanupBrowser();
				}),
				null);
			browser = new NavigatingBrowser(new CefEmbeddedBrowser(browserProvider), frame.Navigator, pageFactory);
		}

		public string Title {
			get {
				return title;
			}
			// Updates the page already on screen. Pages created later get the title in
			// GenerateDockPage.
			set {
				title = value;
				var currentPage = frame.Navigator.CurrentPage;
				if (currentPage != null) {
					currentPage.Title = value;
				}
			}
		}

		public bool IsPrintable {
			get { return isPrintable; }
			set { isPrintable = value; }
		}

		public void Show() {
			// The page content is the address the browser currently holds.
			frame.Navigator.NavigateAsync(GenerateDockPage(EmbeddedBrowser.Address));
			frame.Dock = DockType.Full;
			frame.Show();
		}

		public void ShowDialog() {
			frame.Navigator.NavigateAsync(GenerateDockPage(EmbeddedBrowser.Address));
			frame.Dock = DockType.Full;
			frame.ShowDialog();
		}

		public IEmbeddedWebBrowser EmbeddedBrowser {
			get { return browser; }
		}

		public string HomeAddress {
			get {
				return frame.HomePage.Content as string;
			}
			set {
				frame.HomePage = GenerateDockPage(value);
			}
		}

		public Task WaitForClosingAsync(CancellationToken token) {
			// After disposal a faulted task is returned rather than an exception thrown.
			if (EmbeddedBrowser.IsDisposed) {
				return Task.FromException(new ObjectDisposedException("EmbeddedBrowser"));
			}

			token.ThrowIfCancellationRequested();

			// Repeated calls share one task. Only the first call's token can cancel it; later
			// tokens are checked only for being already canceled.
			if (tcs != null) {
				return tcs.Task;
			}

			tcs = new TaskCompletionSource<bool>();
			token.Register(() => tcs.TrySetCanceled(token));

			return tcs.Task;
		}

		public void Close() {
			Dispose();
		}

		private IDockPage GenerateDockPage(string url) {

			var page = pageFactory.Create()
				.WithContent(url)
				.WithTitle(Title ?? ResourceStrings.Browser);

			// Printable pages get toolbar buttons for the URL. new Uri throws on a null, relative
			// or malformed URL.
			if (isPrintable) {
				page = page.AddToolBarButtons(
						buttonInfoProvider.GetButtonInfo(new Uri(url)))
					.WithContent(url);
			}

			return page;
		}

		public void Dispose() {
			if (disposed) {
				return;
			}

			// The flag is set before teardown, so a nested or repeated call returns at once.
			disposed = true;

			frame.Close();
			EmbeddedBrowser.Dispose();
			// Waiters complete only after the browser has been disposed.
			tcs?.TrySetResult(true);
		}
	}
}
