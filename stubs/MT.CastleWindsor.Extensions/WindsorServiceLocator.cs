// Stand-in for MT.CastleWindsor.Extensions.WindsorServiceLocator, which DaRT's Bootstrap calls: it makes
// CommonServiceLocator 2.0.5's current locator an adapter over the Windsor container.
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.Windsor;
using CommonServiceLocator;

namespace MT.CastleWindsor.Extensions
{
    /// <summary>
    /// Sets up the common service locator over a Windsor container.
    /// </summary>
    public static class WindsorServiceLocator
    {
        /// <summary>
        /// Makes <paramref name="container" /> the current service locator.
        /// </summary>
        public static void Setup(IWindsorContainer container)
        {
            var locator = new WindsorServiceLocatorAdapter(container ?? throw new ArgumentNullException(nameof(container)));
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        private class WindsorServiceLocatorAdapter : ServiceLocatorImplBase
        {
            private readonly IWindsorContainer _container;

            public WindsorServiceLocatorAdapter(IWindsorContainer container)
            {
                _container = container;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                return key == null ? _container.Resolve(serviceType) : _container.Resolve(key, serviceType);
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return _container.ResolveAll(serviceType).Cast<object>();
            }
        }
    }
}
