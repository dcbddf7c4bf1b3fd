/*
 * Sets up CEF once for the process and creates request contexts. InitializeCef returns if CEF is
 * already up. Otherwise it builds settings with session cookies persisted, an optional cache root,
 * a fixed user agent, a fixed scale factor, print preview and the proxy, then calls Cef.Initialize
 * through UiDispatcher. CreateRequestContext makes anonymous contexts with no cache path and no
 * persistence. Other contexts get a folder per active operator.
 */
using CefSharp;
using CefSharp.Wpf;
using LanlaZa.Platforms.Aora;
using LanlaZa.Platforms.Aora.Networking;
using System.Diagnostics.CodeAnalysis;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser {
	[ExcludeFromCodeCoverage]
	public sealed class CefInitializer : ICefInitializer {
		public bool IsInitialized {
			get { return Cef.IsInitialized; }
		}

		public void InitializeCef(IConnectionSetup connectionSetup) {
			if (IsInitialized) {
				return;
			}
			var cefSettings = new CefSettings {PersistSessionCookies = true};

			// The cache root is set only when an application data folder is available.
			if (!string.IsNullOrEmpty(ApplicationServices.Files?.ApplicationDataFolder)) {
				cefSettings.RootCachePath = System.IO.Path.Combine(ApplicationServices.Files.ApplicationDataFolder, "WebBrowserData");
			}

			cefSettings.CefCommandLineArgs.Add("user-agent", "Mozilla/5.0 (Windows NT 10.0; Win64; x64; rv:72.0) Gecko/20100101 Firefox/72.0");
			// A scale factor of 1 makes rendering ignore display scaling.
			cefSettings.CefCommandLineArgs.Add("force-device-scale-factor", "1");
			cefSettings.EnablePrintPreview();

			// SetProxy runs before Cef.Initialize, so the proxy options are in place when CEF
			// starts.
			SetProxy(connectionSetup);

			UiDispatcher.Invoke(() => Cef.Initialize(cefSettings, false, browserProcessHandler: null));
		}
		
		public IRequestContext CreateRequestContext(bool isAnonymous) {
			var cachePath = GetUserCachePath(isAnonymous);

			// A null or blank path skips directory creation.
			if (!string.IsNullOrWhiteSpace(cachePath) && !System.IO.Directory.Exists(cachePath)) {
				System.IO.Directory.CreateDirectory(cachePath);
			}

			return new RequestContext(new RequestContextSettings() {
				CachePath = cachePath,
				PersistSessionCookies = !isAnonymous,
				PersistUserPreferences = !isAnonymous
			});
		}

		private string GetUserCachePath(bool isAnonymous) {
			if (isAnonymous) {
				return null;
			}
			var user = ApplicationServices.Operators?.Active?.ID;
			// With no active operator ID, the path is null; cookies and preferences are still
			// flagged for persistence. For operator "op1", the path is
			// <ApplicationDataFolder>\WebBrowserData\op1.
			return string.IsNullOrEmpty(user)
				? null
				: System.IO.Path.Combine(ApplicationServices.Files.ApplicationDataFolder, "WebBrowserData", user);
		}

		private void SetProxy(IConnectionSetup connectionSetup) {
			if (connectionSetup == null) {
				LanlaZa.ErrorHandling.Log.Error("Internet connection setup object is null. Unable to retrieve proxy settings.");
				return;
			}

			// Only a System.Net.WebProxy yields a proxy. Any other IWebProxy, or one with no
			// address, leaves CEF's proxy unset.
			var proxy = connectionSetup.Proxy as System.Net.WebProxy;

			if (proxy?.Address == null) {
				return;
			}

			var host = proxy.Address.Host;
			var port = proxy.Address.Port.ToString();

			// Credentials are looked up for the proxy address. Missing credentials become empty
			// user name and password.
			var credentials = proxy.Credentials?.GetCredential(proxy.Address, System.Security.RightsManagement.AuthenticationType.Internal.ToString());
			
            var username = credentials?.UserName ?? string.Empty;
			var password = credentials?.Password ?? string.Empty;

			CefSharpSettings.Proxy = new ProxyOptions(host, port, username, password, "");
		}
	}
}
