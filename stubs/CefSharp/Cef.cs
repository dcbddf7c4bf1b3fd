// Stand-in for the browser engine (CefSharp): process set-up, proxy and request contexts, as
// src/ calls them. Nothing here starts an engine; see README.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public static class Cef
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Ignores all three arguments and starts no engine; it only sets the flag and always
        /// returns true, whereas CefSharp's Initialize starts the browser process and can return
        /// false.
        /// </summary>
        public static bool Initialize(CefSettingsBase settings, bool performDependencyCheck, IBrowserProcessHandler browserProcessHandler)
        {
            IsInitialized = true;
            return true;
        }
    }

    public interface IBrowserProcessHandler
    {
    }

    public abstract class CefSettingsBase
    {
        public bool PersistSessionCookies { get; set; }

        public string RootCachePath { get; set; }

        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();

        public void EnablePrintPreview()
        {
            CefCommandLineArgs["enable-print-preview"] = "1";
        }
    }

    public static class CefSharpSettings
    {
        /// <summary>
        /// Read by the stand-in browser for each http and https fetch.
        /// </summary>
        public static ProxyOptions Proxy { get; set; }
    }

    public class ProxyOptions
    {
        public ProxyOptions(string ip, string port, string username, string password, string byPassList)
        {
            IP = ip;
            Port = port;
            Username = username;
            Password = password;
            ByPassList = byPassList;
        }

        public string IP { get; }

        public string Port { get; }

        public string Username { get; }

        public string Password { get; }

        public string ByPassList { get; }
    }

    public interface IRequestContext : IDisposable
    {
    }

    public class RequestContext : IRequestContext
    {
        public RequestContext(RequestContextSettings settings)
        {
            Settings = settings;
        }

        public RequestContextSettings Settings { get; }

        public void Dispose()
        {
        }
    }

    public class RequestContextSettings
    {
        public string CachePath { get; set; }

        public bool PersistSessionCookies { get; set; }

        public bool PersistUserPreferences { get; set; }
    }
}
