using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// Represents a single value from an editor.
    /// Used each time an extension is being configured or its individual field was changed.
    /// </summary>
    [DataContract]
    public class ExtensionConfigurationFieldValue : ExtensionConfigurationField
    {
        /// <summary>
        /// Values count as valid unless a caller sets the flag to false.
        /// </summary>
        private bool m_IsValid = true;
        /// <summary>
        /// If value IsValid - there's no problem with its contents.
        /// This is used to mark fields which values are not invalid because other values in the form are not defined.
        /// </summary>
        [DataMember]
        public bool IsValid
        {
            get { return m_IsValid; }
            set { m_IsValid = value; }
        }

        private List<string> m_Values;
        /// <summary>
        /// Value definition to write to XML.
        /// </summary>
        [DataMember]
        public List<string> Values
        {
            // Created lazily, so readers never see null, even when a deserialized payload leaves
            // the list out.
            get {
                if (m_Values == null)
                    m_Values = new List<string>();
                return m_Values;
            }
            set { m_Values = value; }
        }
    }
}
