using System.Collections.Generic;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// A user's values split into normal fields and administrator fields. Both lists are created on
    /// first access, so they are never null when read.
    /// </summary>
    [DataContract()]
        
    public class ExtensionConfigurationValues : ExtensionConfigurationBase
    {

        #region Public Properties

        /// <summary>
        /// The user these values were loaded for.
        /// </summary>
        [DataMember()]
        public User User { get; set; }

        [DataMember]
        public List<ExtensionConfigurationFieldValue> AdminFields
        {
            get
            {
                if (m_AdminFields == null)
                    m_AdminFields = new List<ExtensionConfigurationFieldValue>();

                return m_AdminFields;
            }
            set { m_AdminFields = value; }
        }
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

            set { m_Fields = value; }
        }

        private List<ExtensionConfigurationFieldValue> m_Fields;

        #endregion Public Properties
    }
}
