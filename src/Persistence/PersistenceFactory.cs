/*
 * Gives lazy, process-wide access to the retriever and persister implementations that MEF finds in
 * this assembly. The single instance composes itself once. Later reads of Retriever or Persister
 * return the imported parts, or throw PersistencePartNotInitializedException when composition left
 * them unset.
 */
using System.ComponentModel.Composition.Hosting;
using System.Reflection;

using System.ComponentModel.Composition;
using System;
namespace Dormedor.Extensions.Persistence
{
    public sealed class PersistenceFactory
    {
        /// <summary>
        /// Internal, so the same lock is visible to other code in the assembly; here it guards
        /// creation of the single instance.
        /// </summary>
        internal static readonly object PersistenceLock = new object();
        private static PersistenceFactory m_Instance;
        private CompositionContainer m_Container;
        
        [Import]
        Lazy<IExtensionsRetriever> m_Retriever;

        [Import]
        Lazy<IExtensionsPersister> m_Persister;

        private PersistenceFactory()
        { 
            try
            {
                AssemblyCatalog catalog = new AssemblyCatalog(Assembly.GetExecutingAssembly());
                m_Container = new CompositionContainer(catalog);

                CompositionBatch batch = new CompositionBatch();

                // Adding the factory itself as a part makes Compose fill the [Import] Lazy fields
                // from the assembly catalog. If composition fails, the error is logged and the
                // fields stay null.
                batch.AddPart(this);
                m_Container.Compose(batch);
            }
            catch (Exception ex)
            {
                Logger.Error(this, "[PersistenceFactory Constructor]: failed to compose persistence parts", ex);
            }
        }

        public static PersistenceFactory Instance
        {
            get
            {
                // Every read takes the lock, so two threads cannot both create the factory.
                lock (PersistenceLock)
                {
                    if (m_Instance == null) m_Instance = new PersistenceFactory();
                }
                return m_Instance;
            }
        }

        public IExtensionsRetriever Retriever
        {
            get
            {
                // Reading Value creates the part on first access.
                if (m_Retriever != null && m_Retriever.Value != null) return m_Retriever.Value; 
                else throw new PersistencePartNotInitializedException(typeof(IExtensionsRetriever));
            }
        }

        public IExtensionsPersister Persister
        {
            get
            {
                if (m_Persister != null && m_Persister.Value != null) return m_Persister.Value;
                else throw new PersistencePartNotInitializedException(typeof(IExtensionsPersister));
            }
        }
    }
}
