using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// Value definition based on the configuration template
    /// supplied in ExtensionConfiguration.
    /// 
    /// Each time user wants to change some values for this - a new
    /// definition will be created and stored in his origin, that is store it way.
    /// </summary>
    [DataContract]
    public class ExtensionConfigurationValues : ExtensionConfigurationBase
    {
        /// <summary>
        /// Created lazily so FieldValues is never null.
        /// </summary>
        private List<ExtensionConfigurationFieldValue> m_FieldValues;

        /// <summary>
        /// Field values are fields values aggregated as ExtensionConfigurationFieldValue
        /// per each field available in extension constraints
        /// </summary>
        [DataMember]
        public List<ExtensionConfigurationFieldValue> FieldValues
        {
            get {
                if (m_FieldValues == null)
                    m_FieldValues = new List<ExtensionConfigurationFieldValue>();
                return m_FieldValues;
            }
            set  { m_FieldValues = value; }
        }
        
        /// <summary>
        /// If set, persist this under the defined admin folder,
        /// where only an admin user can save these configuration settings.
        /// </summary>
        [DataMember]
        public bool AdminSettings { get; set; }
    }
}
