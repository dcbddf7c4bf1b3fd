// Stand-in for the host application's browser contract, which the library implements; see README.
using System;

namespace LanlaZa.DentalDesktop.WebBrowserApi.NavigationEventArgs
{
    public class NavigateEventArgs : EventArgs
    {
        public NavigateEventArgs(string address)
        {
            Address = address;
        }

        public string Address { get; }
    }
}
