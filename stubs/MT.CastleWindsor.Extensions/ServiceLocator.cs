// Stand-in for CommonServiceLocator 1.3's Microsoft.Practices.ServiceLocation.ServiceLocator, which DaRT's
// MainWindow calls; version 1.3 isn't served, so this hands on to CommonServiceLocator 2.0.5.
using CommonServiceLocator;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>
    /// The current service locator under the 1.3 namespace.
    /// </summary>
    public static class ServiceLocator
    {
        /// <summary>
        /// CommonServiceLocator's current locator.
        /// </summary>
        public static IServiceLocator Current => CommonServiceLocator.ServiceLocator.Current;
    }
}
