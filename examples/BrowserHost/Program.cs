/*
 * Checks the command line, fills the static ApplicationServices slots, and opens a browser in the
 * form named by the first argument, with one Program object passed to the browser factories as the
 * host. The window and docked forms block in ShowDialog and return 0. The embedded form runs the
 * WPF Application loop and returns its exit code. Bad usage returns 2 before any WPF object is
 * created.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LanlaZa.Dental.DentalDesktop.Framework.ModuleAPI;
using LanlaZa.DentalDesktop.DockFrame.API;
using LanlaZa.DentalDesktop.DockFrame.API.Factories;
using LanlaZa.DentalDesktop.EmbeddedBrowser;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Factories;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Providers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Services;
using LanlaZa.DentalDesktop.FrameworkInternalApi;
using LanlaZa.Platforms.Aora;
using LanlaZa.Platforms.Aora.Networking;

namespace BrowserHost
{
    /// <summary>
    /// Does the host application's part and starts one job of the browser component.
    /// </summary>
    internal sealed class Program : IAppServicesUI, IVirtualKeyboardProvider, IConnectionSetup
    {
        private const string Usage = "usage: BrowserHost window|embedded|docked URL [--anonymous] [--proxy ADDRESS] [--operator ID]";

        private Program(string proxy)
        {
            // A missing --proxy leaves Proxy null.
            Proxy = proxy == null ? null : new WebProxy(proxy);
        }

        public IWebProxy Proxy { get; }

        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 2 || Array.IndexOf(new[] { "window", "embedded", "docked" }, args[0]) < 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var url = args[1];
            var operatorId = Option(args, "--operator");
            // Created in every mode, so Application.Current, which UiDispatcher reads, is set even
            // where app.Run is never called.
            var app = new Application();
            var host = new Program(Option(args, "--proxy"));
            // The static services are set before the switch, so they are in place before any
            // browser object is built.
            ApplicationServices.Files = new ApplicationFiles
            {
                ApplicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrowserHost")
            };
            ApplicationServices.ConnectionSetup = host;
            // Without --operator no operator is active, because Active stays null.
            ApplicationServices.Operators = new OperatorRegistry { Active = operatorId == null ? null : new Operator { ID = operatorId } };

            switch (args[0])
            {
                case "window":
                    var builder = WebBrowserFactory.CreateFactory(host, host).CreateBrowserWindow()
                        .WithTitle("Browser host").WithHomeAddress(url).WithAddress(url);
                    // Only window mode reads --anonymous; the other modes ignore it.
                    if (Array.IndexOf(args, "--anonymous") >= 0)
                    {
                        builder = builder.AsAnonymous();
                    }

                    builder.Get().ShowDialog();
                    return 0;
                case "embedded":
                    var browser = WebBrowserFactory.CreateFactory(host, host).CreateEmbeddedBrowser();
                    var window = new Window { Title = url, Content = browser.GetView() };
                    // The title is set through the window's dispatcher, so the handler works from
                    // whatever thread raises AddressChanged.
                    browser.AddressChanged += (sender, e) => window.Dispatcher.BeginInvoke(new Action(() => window.Title = e.Address));
                    // Navigates only if the wait ran to completion; if it faults or is cancelled,
                    // no navigation starts and the window stays blank.
                    browser.WaitInitializedAsync(CancellationToken.None)
                        .ContinueWith(task => browser.Navigate(url), TaskContinuationOptions.OnlyOnRanToCompletion);
                    return app.Run(window);
                default:
                    var frame = new DockFrameFactory().Create();
                    frame.KeyboardPlaceHolder = host.GetKeyboardPlaceHolder();
                    var provider = new BrowserProvider(new CefInitializer());
                    // The error-handling decorator wraps the plain navigation service and shares
                    // its provider and navigator; the page factory decorator and its navigation
                    // handler then use that wrapped service.
                    var service = new ErrorHandleBrowserNavigationServiceDecorator(
                        new BrowserNavigationService(provider, frame.Navigator), provider, frame.Navigator, new CefErrorPageProvider());
                    var page = new BrowserPageFactoryDecorator(new WebBrowserDocPageFactory(host), service,
                        new DocumentBrowserFrameHandler(provider), new BrowserNavigationHandler(service)).Create().WithContent(url);
                    // Started without awaiting, so ShowDialog opens the frame while the first
                    // navigation runs.
                    frame.Navigator.NavigateAsync(page);
                    frame.Dock = DockType.Full;
                    frame.ShowDialog();
                    return 0;
            }
        }

        public MessageBoxResult ShowMessageBox(string message, MessageBoxButton buttons, string caption, string details, bool isWarning)
        {
            // The details argument is not shown; a call that is not a warning gets the Question
            // icon.
            return MessageBox.Show(message, caption, buttons, isWarning ? MessageBoxImage.Warning : MessageBoxImage.Question);
        }

        public UIElement GetKeyboardPlaceHolder()
        {
            return new Border();
        }

        private static string Option(string[] args, string name)
        {
            var index = Array.IndexOf(args, name);
            // A name in the last position has no value; for example, in ["docked", "u", "--proxy"]
            // the index is 2, and 3 < 3 fails, so the result is null.
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        }
    }
}
