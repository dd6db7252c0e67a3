/*
 * Holds an extension's configuration template: a title, a description and field definitions. Code
 * in this assembly fills the definitions through AddField, and callers read them through Fields or
 * GetField.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Dormedor.Extensions.Configuration;

namespace Dormedor.Extensions.Data
{
    [DataContract]
    public class ExtensionConfiguration : ExtensionConfigurationBase
    {
        /// <summary>
        /// Backing list for Fields. It stays null until Fields or AddField first touches it.
        /// </summary>
        private List<ExtensionConfigurationField> m_Fields;

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public IEnumerable<ExtensionConfigurationField> Fields
        {
            // Created lazily, so Fields is never null.
            get {
                if (m_Fields == null)
                    m_Fields = new List<ExtensionConfigurationField>();
                return m_Fields; 
            }
            // The setter ignores its value, so deserialization leaves the list empty. Fields are
            // added only through AddField.
            set
            {
                // To avoid bad serialization
            }
        }

        /// <summary>
        /// Creates the list itself rather than going through Fields. It does not check names, so
        /// fields with duplicate names are stored side by side.
        /// </summary>
        internal void AddField(ExtensionConfigurationField field)
        {
            if (m_Fields == null)
                m_Fields = new List<ExtensionConfigurationField>();
            m_Fields.Add(field);
        }

        /// <summary>
        /// Get Field by extension name
        /// </summary>
        /// <param name="name">the name to retrieve as configuration field</param>
        /// <returns>new ExtensionConfigurationField or null if not found</returns>
        public ExtensionConfigurationField GetField(string name)
        {
            // Returns the first field whose Name matches exactly (case-sensitive), or null when
            // none does.
            IEnumerable<ExtensionConfigurationField> fields = 
                Fields.Where(f => f.Name == name);
            // When names are duplicated, the field added first is returned.
            ExtensionConfigurationField eField = fields.FirstOrDefault();
            return eField;
        }

        

    }
}
