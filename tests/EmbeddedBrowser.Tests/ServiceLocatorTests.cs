/*
 * Tests ServiceLocator's single-registration rules. A registered instance resolves as the same
 * object. Resolve throws InvalidOperationException for an unregistered type, while ResolveFallback
 * returns null for it. A second registration for the same type, or a null instance, is rejected.
 */
using System;
using App.Browsing;
using Xunit;

namespace EmbeddedBrowser.Tests
{
    public class ServiceLocatorTests
    {
        /// <summary>
        /// xUnit makes a new test class instance for each test, so every test starts with an empty
        /// locator.
        /// </summary>
        private readonly ServiceLocator _locator = new ServiceLocator();

        [Fact]
        public void RegisteredInstanceResolves()
        {
            var instance = new object();
            _locator.Register<object>(instance);

            Assert.Same(instance, _locator.Resolve<object>());
        }

        [Fact]
        public void UnregisteredTypeThrowsOnResolveAndFallsBackToNull()
        {
            Assert.Throws<InvalidOperationException>(() => _locator.Resolve<IDisposable>());
            Assert.Null(_locator.ResolveFallback<IDisposable>());
        }

        [Fact]
        public void SecondOrNullRegistrationThrows()
        {
            _locator.Register<object>(new object());

            Assert.Throws<InvalidOperationException>(() => _locator.Register<object>(new object()));
            // string was never registered, so this exception comes from the null instance, not
            // from a duplicate.
            Assert.Throws<ArgumentNullException>(() => _locator.Register<string>(null));
        }
    }
}
