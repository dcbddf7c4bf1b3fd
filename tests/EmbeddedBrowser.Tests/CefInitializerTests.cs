/*
 * Tests CefInitializer.CreateRequestContext against a temporary application data folder and an
 * active operator. Both are set on the static ApplicationServices and restored in finally. The
 * test compares the settings of three contexts: one for the active operator, one anonymous, and
 * one made after the operator is cleared. Only the first should get a cache path, session
 * persistence and a folder on disk.
 */
using System;
using System.IO;
using CefSharp;
using LanlaZa.DentalDesktop.EmbeddedBrowser;
using LanlaZa.Platforms.Aora;
using Xunit;

namespace EmbeddedBrowser.Tests
{
    public class CefInitializerTests
    {
        [Fact]
        public void RequestContextKeepsOnlyTheActiveOperatorsSessionOnDisk()
        {
            // A new GUID folder under the temp path keeps runs apart. It is deleted in finally
            // even when an assertion fails.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // ApplicationServices is static, so the current values are kept here and put back in
            // finally. Otherwise later tests would see this test's folder and operator.
            var files = ApplicationServices.Files;
            var operators = ApplicationServices.Operators;
            try
            {
                ApplicationServices.Files = new ApplicationFiles { ApplicationDataFolder = folder };
                ApplicationServices.Operators = new OperatorRegistry { Active = new Operator { ID = "op7" } };
                var initializer = new CefInitializer();

                // The casts require the initializer to return RequestContext; any other type fails
                // here with an InvalidCastException.
                var own = ((RequestContext)initializer.CreateRequestContext(false)).Settings;
                var anonymous = ((RequestContext)initializer.CreateRequestContext(true)).Settings;
                // Cleared only after the first two contexts are made, so the third call sees no
                // active operator.
                ApplicationServices.Operators.Active = null;
                var noOperator = ((RequestContext)initializer.CreateRequestContext(false)).Settings;

                // Example: with folder X and operator "op7", the cache path is
                // X\WebBrowserData\op7, and the folder must already exist.
                Assert.Equal(Path.Combine(folder, "WebBrowserData", "op7"), own.CachePath);
                Assert.True(Directory.Exists(own.CachePath));
                Assert.True(own.PersistSessionCookies && own.PersistUserPreferences);
                Assert.Null(anonymous.CachePath);
                Assert.False(anonymous.PersistSessionCookies || anonymous.PersistUserPreferences);
                Assert.Null(noOperator.CachePath);
                // The only subfolder of WebBrowserData is op7's. So neither the anonymous context
                // nor the no-operator context created a folder.
                Assert.Equal(new[] { own.CachePath }, Directory.GetDirectories(Path.Combine(folder, "WebBrowserData")));
            }
            finally
            {
                ApplicationServices.Files = files;
                ApplicationServices.Operators = operators;
                if (Directory.Exists(folder))
                {
                    // Recursive delete, because the initializer created the cache folder inside.
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
