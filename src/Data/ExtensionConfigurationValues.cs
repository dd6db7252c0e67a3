/*
 * Holds one user's stored values for an extension, split into normal fields and admin-only fields,
 * together with the owning user and an admin-settings flag. DataUtilities.AddDefaultValues routes
 * each default into AdminFields or Fields according to the field's AdminOnly flag. The save
 * service joins both lists, normal values first, before persisting them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

#pragma warning disable 1591

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// Value definition based on the configuration template
    /// supplied in ExtensionConfiguration.
    /// 
    /// Each time user wants to change some values for this - a new
    /// definition will be created and stored in his origin, that is store it way.
    /// 
    /// A user's values split into normal fields and administrator fields. Both lists are created on
    /// first access, so they are never null when read.
    /// </summary>
    [DataContract]
    public class ExtensionConfigurationValues : ExtensionConfigurationBase
    {
        /// <summary>
        /// AddDefaultValues puts defaults for fields that are not admin-only here and admin-only
        /// ones in m_AdminFields.
        /// </summary>
        private List<ExtensionConfigurationFieldValue> m_Fields;
        private List<ExtensionConfigurationFieldValue> m_AdminFields;

        /// <summary>
        /// Created lazily so FieldValues is never null.
        /// </summary>
        private List<ExtensionConfigurationFieldValue> m_FieldValues;

        #region Public Properties

        /// <summary>
        /// The user these values were loaded for.
        /// </summary>
        [DataMember()]
        public User User { get; set; }

        /// <summary>
        /// The save service copies this list before appending AdminFields, so saving leaves this
        /// list unchanged.
        /// </summary>
        [DataMember]
        public List<ExtensionConfigurationFieldValue> Fields 
        {
            get
            {
                if (m_Fields == null)
                    m_Fields = new List<ExtensionConfigurationFieldValue>();
                return m_Fields;
            }
            // Assigning null is allowed; the next read replaces it with a new empty list.
            set { m_Fields = value; }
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
            // Null is handled the same way as in Fields.
            set { m_AdminFields = value; }
        }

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

        #endregion Public Properties
    }
}
