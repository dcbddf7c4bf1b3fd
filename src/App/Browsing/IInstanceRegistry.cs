/*
 * Declares type-keyed instance registration and resolution, including a fallback resolve.
 */
namespace App.Browsing
{
    internal interface IInstanceRegistry
    {
        T Resolve<T>();

        T ResolveFallback<T>();

        void Register<T>(T instance) where T : class;
    }
}
