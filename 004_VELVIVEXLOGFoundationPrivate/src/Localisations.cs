#pragma warning disable 472

namespace VELVIVEX.LOG.Foundation.Private
{
    /// <summary>
    /// Abstraction of the Localisation component in LOG.Foundation.Private
    /// </summary>
    public abstract class Localisations : Services
    {
        #region constructor

        /// <summary>
        /// Used to load the underlying domain-specific services classes.
        /// </summary>
        static Localisations()
        {
            // Load localisation implementation domain services
            localisationDomainServices = LoadAssembly("LOG.Foundation.Implementation", ".dll", "VELVIVEX.LOG.Foundation.Implementation.Localisation", true) as Localisations;
        }

        #endregion

        protected abstract ILocalisationCache NewILocalisationCacheImpl();
        protected abstract ILocalisationKey NewILocalisationKeyImpl(string[] keys);

        /// <summary>
        /// Make and return localisation cache
        /// </summary>
        /// <returns>Localisation cache implementation</returns>
        public static ILocalisationCache NewILocalisationCache()
        {
            // Ensure domain services can be accessed
            CheckServices(localisationDomainServices);

            // CheckServices runs first, so this cast is reached only once the implementation
            // assembly has loaded. If the loaded object is not a Localisations, the cast yields
            // null and the call fails.
            return (localisationDomainServices as Localisations).NewILocalisationCacheImpl();
        }

        /// <summary>
        /// Make and return localisation key
        /// </summary>
        /// <param name="keys">part specifiers for key</param>
        /// <returns>Localisation key implementation</returns>
        public static ILocalisationKey NewILocalisationKey(string[] keys)
        {
            // Ensure domain services can be accessed
            CheckServices(localisationDomainServices);

            // The keys array is passed through unchanged, and its checking is left to the
            // implementation.
            return (localisationDomainServices as Localisations).NewILocalisationKeyImpl(keys);
        }
    }
}
