/*
 * Builds the application's Castle Windsor container and exposes it through a lazily created
 * Instance and a generic Resolve. The constructor adds the typed factory facility, runs the
 * installers found in this assembly, and then registers the logging, progress, SDS request,
 * transform, cache and language services. Shared services are singletons, while error handler
 * factories, caches and language readers are transient, so each resolve builds a new one. Only
 * after ILogFactory is registered can it be resolved to hook the global unhandled-exception
 * logger. The container registers itself last, so components can take IWindsorContainer as a
 * dependency.
 */
using System;
using System.Configuration;

using DaRT.Models;
using Castle.Components.DictionaryAdapter;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Castle.Windsor.Installer;
using Dart;
using Dart.EM.DART;
using Dart.EM.DART.Impl;
using Dart.EM.Logging.Serilog;
using Dart.EM.Logging.UI;
using Dart.EM.SDS.REST;
using EM.SDW;
using MT.CastleWindsor.Extensions;
using MT.SDS.Client;

namespace DaRT
{
    public class Bootstrap : IDisposable
    {
        private readonly IWindsorContainer _windsorContainer;
        /// <summary>
        /// Holds the instance created by the first read of Instance, which is then reused.
        /// </summary>
        private static Bootstrap _instance;

        public Bootstrap()
        {
            _windsorContainer = new WindsorContainer();
            // The facility must be added before Install so that installers in this assembly can
            // register typed factories.
            _windsorContainer.AddFacility<TypedFactoryFacility>();
            _windsorContainer.Install(FromAssembly.This());


            _windsorContainer.Register(Component.For<IProgressNotifications>()
                .ImplementedBy<ProgressNotifications>()
                .LifestyleSingleton());

            _windsorContainer.Register(Component.For<ISDSErrorHandlerFactory>()
                .ImplementedBy<SDSErrorHandlerFactory>()
                .LifestyleTransient());
            _windsorContainer.Register(Component.For<ILogFactory>()
                .ImplementedBy<LogFactory>()
                .LifestyleSingleton());
            _windsorContainer.Register(Component.For<ISDSRequestRunner>()
                .ImplementedBy<SDSRequestRunner>()
                .LifestyleSingleton());
            _windsorContainer.Register(Component.For<IDataProcess>()
                .ImplementedBy<DataProcess>()
                .LifestyleSingleton());
            _windsorContainer.Register(Component.For<ITransform>()
                .ImplementedBy<Transform>()
                .LifestyleSingleton());
            _windsorContainer.Register(Component.For<ICache>()
                .ImplementedBy<Cache>()
                .LifestyleTransient());
            _windsorContainer.Register(Component.For<ILanguageDefReader>()
                .ImplementedBy<LanguageDefJsonReader>()
                .LifestyleTransient());
            // The serverUri constructor argument of SdsClient is filled from the app setting
            // "SDSUri".
            _windsorContainer.Register(Component.For<ISdsClient>()
                .ImplementedBy<SdsClient>()
                .DependsOn(Dependency.OnAppSettingsValue("serverUri", "SDSUri")));

            // Each IDartSettings property is read from the AppSettings entry of the same name
            // through a dictionary adapter.
            _windsorContainer.Register(Component.For<IDartSettings>()
                .UsingFactoryMethod(() => new DictionaryAdapterFactory().GetAdapter<IDartSettings>(ConfigurationManager.AppSettings)));

            // Resolving here creates the singleton logger, and the first use of
            // GlobalExceptionHandler subscribes it to AppDomain unhandled exceptions.
            var logFactory = _windsorContainer.Resolve<ILogFactory>();
            GlobalExceptionHandler.AttachLogger(logFactory.Get());
            WindsorServiceLocator.Setup(_windsorContainer);
            _windsorContainer.Register(Component.For<IWindsorContainer>().Instance(_windsorContainer));
        }

        public static Bootstrap Instance => _instance ?? (_instance = new Bootstrap());

        public T Resolve<T>()
        {
            return _windsorContainer.Resolve<T>();
        }

        /// <summary>
        /// Disposing the container also releases the components it tracks, including the
        /// singletons.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _windsorContainer.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
