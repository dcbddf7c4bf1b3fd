/*
 * Registry mapping each exact type to one instance, with all dictionary access under syncRoot.
 */
using System;
using System.Collections.Generic;

namespace App.Browsing {
	internal sealed class ServiceLocator : IInstanceRegistry {
		private readonly IDictionary<Type, object> services;
		private readonly object syncRoot = new object();

		public ServiceLocator() {
			services = new Dictionary<Type, object>();
		}

		public T Resolve<T>() {
			// Missing or null registrations both end in InvalidOperationException.
			var service = ResolveFallback<T>();
			if (service == null) {
				throw new InvalidOperationException(string.Format("{0} type is not registered!", typeof(T)));
			}

			return service;
		}

		public T ResolveFallback<T>() {
			lock (syncRoot) {
				object service;
				services.TryGetValue(typeof(T), out service);
				// Lookup uses typeof(T) exactly, so an instance registered under a concrete type
				// is not found by its interface. For a value-type T with no entry, the cast
				// throws.
				return (T)service;
			}
		}

		public void Register<T>(T service) where T : class {
			if (service == null) {
				throw new ArgumentNullException(nameof(service));
			}

			// The key is the type argument, not the runtime type. Register(x) with T inferred as
			// the concrete class differs from Register<IDockFrame>(x).
			var type = typeof(T);
			lock (syncRoot) {
				// Existing entries are never replaced.
				if (services.ContainsKey(type)) {
					throw new InvalidOperationException(string.Format("{0} type is already registered.", type));
				}

				services[type] = service;
			}
		}
	}
}
