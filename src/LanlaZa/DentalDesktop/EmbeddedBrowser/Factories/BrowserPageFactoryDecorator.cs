/*
 * Wraps another dock page factory. Each page created by the wrapped factory is given the same
 * navigation service, navigation handler and frame handler before it is returned. The wrapped
 * factory does the creation, and this class only applies the three settings through fluent calls,
 * in the order shown.
 */
using System;
using LanlaZa.DentalDesktop.DockFrame.API.Factories;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Fluent;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Handlers;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Factories
{
    public sealed class BrowserPageFactoryDecorator : IFactory<IFluentDockPage>
    {
        private readonly INavigationService _navigationService;
        private readonly IFrameHandler _frameHandler;
        private readonly INavigationHandler _navigationHandler;
        private readonly IFactory<IFluentDockPage> _pageFactory;

        public BrowserPageFactoryDecorator(IFactory<IFluentDockPage> pageFactory,
            INavigationService navigationService,
            IFrameHandler frameHandler,
            INavigationHandler navigationHandler = null)
        {
            _pageFactory = pageFactory ?? throw new ArgumentNullException(nameof(pageFactory));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _frameHandler = frameHandler ?? throw new ArgumentNullException(nameof(frameHandler));
            // The navigation handler is optional. A null value is passed to WithNavigationHandler
            // as it is.
            _navigationHandler = navigationHandler;
        }

        public IFluentDockPage Create()
        {
            // Each call creates a new page but applies the same three shared instances.
            return _pageFactory.Create()
                .WithNavigationService(_navigationService)
                .WithNavigationHandler(_navigationHandler)
                .WithFrameHandler(_frameHandler);
        }
    }
}
