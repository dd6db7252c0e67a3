using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dormedor.Extensions.Data
{
    [DataContract]
    public class ExtensionConfigurationValues : ExtensionConfigurationBase
    {
        private List<ExtensionConfigurationFieldValue> m_Fields;
        private List<ExtensionConfigurationFieldValue> m_AdminFields;

        [DataMember]
        public List<ExtensionConfigurationFieldValue> Fields 
        {
            get
            {
                if (m_Fields == null)
                    m_Fields = new List<ExtensionConfigurationFieldValue>();
                return m_Fields;
            }
            private set { m_Fields = new List<ExtensionConfigurationFieldValue>(value); }
        }

        [DataMember]
        public List<ExtensionConfigurationFieldValue> AdminFields
        {
            get
            {
                if (m_AdminFields == null)
                    m_AdminFields = new List<ExtensionConfigurationFieldValue>();
                return m_AdminFields;
            }
            private set { m_AdminFields = new List<ExtensionConfigurationFieldValue>(value); }
        }
    }
}
