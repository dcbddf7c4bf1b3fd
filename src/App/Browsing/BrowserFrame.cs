/*
 * Wraps a CefSharp IFrame behind IBrowserFrame, forwarding script execution, script evaluation,
 * page-source retrieval and disposal to it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using CefSharp;
using LanlaZa.DentalDesktop.WebBrowserApi;

namespace App.Browsing {
	[ExcludeFromCodeCoverage]
	internal sealed class BrowserFrame : IBrowserFrame, IDisposable {
		private readonly IFrame cefFrame;

		public BrowserFrame(IFrame cefFrame) {
			this.cefFrame = cefFrame ?? throw new ArgumentNullException(nameof(cefFrame));
		}

		public bool IsDisposed {
			get {
				return cefFrame.IsDisposed;
			}
		}

		public void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine) {
		    cefFrame.ExecuteJavaScriptAsync(code, scriptUrl, startLine);
		}

		public void ExecuteJavaScriptAsync(string code) {
			cefFrame.ExecuteJavaScriptAsync(code, "about:blank", 1);
		}

		public async Task<ScriptEvaluationResult> EvaluateScriptAsync(string script, string scriptUrl, int startLine, TimeSpan? timeout) {
	        // The continuation does not need the caller's synchronization context. Success, Result
	        // and Message are moved into a ScriptEvaluationResult, so callers don't handle
	        // CefSharp response types.
	        var response = await cefFrame.EvaluateScriptAsync(script, scriptUrl, startLine, timeout).ConfigureAwait(false);
	        return new ScriptEvaluationResult(response.Success, response.Result, response.Message);
        }

		public Task<ScriptEvaluationResult> EvaluateScriptAsync(string script) {
			return EvaluateScriptAsync(script, "about:blank", 1, null);
        }

		public Task<string> GetSourceAsync() {
			return cefFrame.GetSourceAsync();
		}

		public void Dispose() {
			cefFrame.Dispose();
		}
	}
}
