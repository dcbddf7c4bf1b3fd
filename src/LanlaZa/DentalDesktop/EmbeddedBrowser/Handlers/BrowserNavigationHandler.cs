/*
 * Cleans up the browser when navigation leaves a page backed by this navigation service for a page
 * that is not. It also gives untitled pages a default browser title.
 */
using System;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation;
using LanlaZa.DentalDesktop.DockFrame.API.Navigation.Handlers;
using LanlaZa.DentalDesktop.EmbeddedBrowser.Services;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser.Handlers
{
    public sealed class BrowserNavigationHandler : INavigationHandler
    {
        private readonly IBrowserNavigationService _navigationService;

        public BrowserNavigationHandler(IBrowserNavigationService navigationService)
        {
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
        }

        public void HandlePageLeft(IDockPage oldPage, IDockPage newPage)
        {
            // Moving between two pages that share this service keeps the browser, while a null new
            // page counts as leaving it.
            if (oldPage?.NavigationService == _navigationService)
            {
                if (newPage?.NavigationService != _navigationService)
                {
                    _navigationService.CleanupBrowser();
                }
            }
        }

        public void HandlePageEntered(IDockPage oldPage, IDockPage newPage)
        {
            // Titles that are null, empty or only whitespace are replaced.
            if (string.IsNullOrWhiteSpace(newPage.Title))
            {
                newPage.Title = ResourceStrings.Browser;
            }
        }

        /// <summary>
        /// Leaving and entering are never blocked.
        /// </summary>
        public bool HandlePageLeaving(IDockPage oldPage, IDockPage newPage)
        {
            return true;
        }

        public bool HandlePageEntering(IDockPage oldPage, IDockPage newPage)
        {
            return true;
        }
    }
}
