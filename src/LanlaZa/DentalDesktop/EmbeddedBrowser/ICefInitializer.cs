/*
 * Declares engine setup from connection settings, an initialized flag, and the creation of normal
 * or anonymous request contexts.
 */
using LanlaZa.Platforms.Aora.Networking;
using CefSharp;

namespace LanlaZa.DentalDesktop.EmbeddedBrowser
{
    public interface ICefInitializer
    {
        bool IsInitialized { get; }

        void InitializeCef(IConnectionSetup connectionSetup);

        IRequestContext CreateRequestContext(bool isAnonymous);
    }
}
