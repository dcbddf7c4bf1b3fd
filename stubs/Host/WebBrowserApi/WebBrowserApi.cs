// Stand-in for the host application's browser contract, which the library implements; see README.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior;
using LanlaZa.DentalDesktop.WebBrowserApi.NavigationEventArgs;

namespace LanlaZa.DentalDesktop.WebBrowserApi
{
    public interface IWebBrowserWindow
    {
        string Title { get; set; }

        bool IsPrintable { get; set; }

        IEmbeddedWebBrowser EmbeddedBrowser { get; }

        string HomeAddress { get; set; }

        void Show();

        void ShowDialog();

        Task WaitForClosingAsync(CancellationToken token);

        void Close();
    }

    public interface IBrowserNavigation
    {
        void Navigate(string url);

        void Back();

        void Forward();

        void Refresh();

        void Stop();
    }

    public interface IEmbeddedWebBrowser : IBrowserNavigation, IDisposable
    {
        event EventHandler<NavigateEventArgs> AddressChanged;

        bool IsDisposed { get; }

        bool IsBrowserInitialized { get; }

        string Address { get; }

        IBrowserBehavior GetBehavior();

        IBrowserFrame GetMainFrame();

        UIElement GetView();

        Task WaitInitializedAsync(CancellationToken token);

        void LoadHtml(string htmlContent, bool base64Encode);
    }

    public interface IBrowserFrame
    {
        bool IsDisposed { get; }

        void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine);

        void ExecuteJavaScriptAsync(string code);

        Task<ScriptEvaluationResult> EvaluateScriptAsync(string script, string scriptUrl, int startLine, TimeSpan? timeout);

        Task<ScriptEvaluationResult> EvaluateScriptAsync(string script);

        Task<string> GetSourceAsync();
    }

    public class ScriptEvaluationResult
    {
        public ScriptEvaluationResult(bool success, object result, string message)
        {
            Success = success;
            Result = result;
            Message = message;
        }

        public bool Success { get; }

        public object Result { get; }

        public string Message { get; }
    }

    public interface IDeveloperToolsManager
    {
        void ShowDeveloperTools();

        void CloseDeveloperTools();
    }
}
