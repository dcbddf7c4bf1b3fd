// Stand-in for the host application's connection set-up; see README.
using System.Net;

namespace LanlaZa.Platforms.Aora.Networking
{
    public interface IConnectionSetup
    {
        IWebProxy Proxy { get; }
    }
}
