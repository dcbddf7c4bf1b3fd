/*
 * Builds the browser factory and its service container. CreateFactory creates a dock frame with a
 * keyboard placeholder and registers it with the keyboard provider, a CEF initializer, a page
 * factory and a print button provider. It then returns a factory over that container. Windows and
 * embedded browsers both use the registered CEF initializer, and both initialise CEF with the
 * application's connection setup before a browser is created.
 */
using App.Browsing;
using LanlaZa.Dental.DentalDesktop.Framework.ModuleAPI;
using LanlaZa.DentalDesktop.DockFrame.API;
using LanlaZa.DentalDesktop.DockFrame.API.Factories;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Fluent;
using LanlaZa.DentalDesktop.FrameworkInternalApi;
using LanlaZa.DentalDesktop.WebBrowserApi;
using LanlaZa.DentalDesktop.WebBrowserApi.Builders;
using LanlaZa.DentalDesktop.WebBrowserApi.Factories;
using LanlaZa.Platforms.Aora;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Factories
{
    public sealed class WebBrowserFactory : IWebBrowserFactory
    {
        private readonly IInstanceRegistry _container;
        private readonly WebBrowserCreator _browserCreator;


        internal WebBrowserFactory(IInstanceRegistry container)
        {
            _container = container;
            // The initializer is resolved once here, so it must already be registered when this
            // constructor runs.
            _browserCreator = new WebBrowserCreator(container.Resolve<ICefInitializer>());
        }

        public static IWebBrowserFactory CreateFactory(IAppServicesUI appServicesUi, IVirtualKeyboardProvider virtualKeyboardProvider)
        {
            IDockFrame dockFrame = new DockFrameFactory().Create();
            dockFrame.KeyboardPlaceHolder = virtualKeyboardProvider.GetKeyboardPlaceHolder();

            var container = new ServiceLocator();
            container.Register<IVirtualKeyboardProvider>(virtualKeyboardProvider);
            container.Register<ICefInitializer>(new CefInitializer());
            container.Register<IDockFrame>(dockFrame);
            container.Register<IFactory<IFluentDockPage>>(new WebBrowserDocPageFactory(virtualKeyboardProvider));
            container.Register<IButtonInfoProvider>(new PrintAwareButtonFactory(appServicesUi));

            return new WebBrowserFactory(container);
        }

        public IWebBrowserWindowBuilder CreateBrowserWindow()
        {
            UiDispatcher.CheckBeginInvokeOnUI();
            // Initialisation comes before the builder, because the builder's Get creates a request
            // context from this same initializer.
            _container.Resolve<ICefInitializer>().InitializeCef(ApplicationServices.ConnectionSetup);

            return new BrowserWindowBuilder(_container);
        }

        public IEmbeddedWebBrowser CreateEmbeddedBrowser()
        {
            return _browserCreator.CreateEmbeddedBrowser(ApplicationServices.ConnectionSetup);
        }
    }
}
