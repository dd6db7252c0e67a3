/*
 * Persistence contracts for extension definitions and per-user values. [InheritedExport] makes MEF
 * export every implementing class under the interface type, so implementations are found through
 * composition.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;

using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Persistence
{
    [InheritedExport]
    public interface IExtensionsPersister
    {
        void PersistExtensionDefinition(string name, string description, string title, IEnumerable<ExtensionConfigurationField> fields);
        void PersistUserSettings(string name, User user, IEnumerable<ExtensionConfigurationFieldValue> fieldValues);
    }

    [InheritedExport]
    public interface IExtensionsRetriever
    {
        ExtensionConfiguration RetrieveExtensionDefinition(string name, User user);
        ExtensionConfigurationValues RetrieveUserValues(string name, User user);
    }
}
