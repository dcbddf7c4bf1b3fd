namespace LanlaZa.DentalDesktop.EmbeddedBrowser {
    using LanlaZa.Globalization;

    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [LanlaZa.Globalization.MultilanguageStrings]
    internal class ResourceStrings {
        
        public static string Browser = "Browser";

        public static string Reload = "Reload";

        public static string PleaseTryAgainLater = "Please try again later.";

        public static string PleaseContactSupport = "Please contact support.";

        public static string ErrorCode = "Error code: {0}";

        public static string NetworkConnectionNotAvailable = "Please ensure that you have a working Internet connection or try again later.";

        public static string BadRequest = "Bad Request";

        public static string Unauthorized = "Unauthorized";

        public static string Forbidden = "Forbidden";

        public static string Http404 = "This site can't be reached";

        public static string RequestTimeout = "Request Timeout";

        public static string InternalServerError = "Internal Server Error";

        public static string ServiceUnavailable = "Service Unavailable";

        public static string NoNetworkConnection = "No network connection is available";
    }
}
