// Stand-in for the host application's browser contract, which the library implements; see README.
using System.Collections.Generic;

namespace LanlaZa.DentalDesktop.WebBrowserApi.BrowserBehavior
{
    public interface IBrowserBehavior
    {
        IJavascriptObjectBinder JavascriptObjectBinder { get; }

        IStyleInjector StyleInjector { get; }

        IDeveloperToolsManager DeveloperToolsManager { get; }

        void SetFileDialogInterceptor(IFileDialogInterceptor fileDialogInterceptor);
    }

    public interface IJavascriptObjectBinder
    {
        bool IsBound(string name);

        void Register(string name, object objectToBind, bool isAsync = false);
    }

    public interface IStyleInjector
    {
        void Register(StyleAddition styleAddition);
    }

    /// <summary>
    /// A style written ahead of every page whose address matches the regular expression Url.
    /// </summary>
    public sealed class StyleAddition
    {
        public StyleAddition(string url, string style)
        {
            Url = url;
            Style = style;
        }

        public string Url { get; }

        public string Style { get; }

        public override bool Equals(object obj)
        {
            return obj is StyleAddition other && other.Url == Url && other.Style == Style;
        }

        public override int GetHashCode()
        {
            return (Url?.GetHashCode() ?? 0) ^ (Style?.GetHashCode() ?? 0);
        }
    }

    public interface IFileDialogInterceptor
    {
        /// <summary>
        /// Null leaves the browser's own dialog.
        /// </summary>
        IFileSelectionDialog GetFileSelectionDialog(FileDialogMode mode, string title, string defaultFilePath,
            List<string> acceptFilters, int selectedAcceptFilter);
    }

    public interface IFileSelectionDialog
    {
        /// <summary>
        /// Gives the chosen paths.
        /// </summary>
        IEnumerable<string> Show();
    }

    public enum FileDialogMode
    {
        OpenFile,
        OpenMultipleFiles,
        SaveFile,
        OpenFolder,
        Cancel
    }
}
