// Stand-in for the host application's application services, which the host sets when it starts; see README.
using LanlaZa.Platforms.Aora.Networking;

namespace LanlaZa.Platforms.Aora
{
    public static class ApplicationServices
    {
        public static ApplicationFiles Files { get; set; }

        public static OperatorRegistry Operators { get; set; }

        public static IConnectionSetup ConnectionSetup { get; set; }
    }

    public class ApplicationFiles
    {
        public string ApplicationDataFolder { get; set; }
    }

    public class OperatorRegistry
    {
        public Operator Active { get; set; }
    }

    public class Operator
    {
        public string ID { get; set; }
    }
}
