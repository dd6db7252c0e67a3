using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// One field definition from an extension; persisted as a Field element in the definition file.
    /// </summary>
    [DataContract]
    public class ExtensionConfigurationField
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public ConfigurationFieldType Type { get; set; }

        [DataMember]
        public bool AdminOnly { get; set; }

        [DataMember]
        public bool MultipleValue { get; set; }

        [DataMember]
        public string HelpText { get; set; }

        /// <summary>
        /// Stays null unless set; XmlPersister leaves out the Options element when it is null.
        /// </summary>
        Dictionary<string, string> m_Options = null;
        /// <summary>
        /// Just for options types, Dictionary - dropdown or radio buttons etc.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        [DataMember]
        public string DefaultValue { get; set; }

    }
}
