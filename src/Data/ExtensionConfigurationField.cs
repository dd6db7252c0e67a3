/*
 * Describes one field of an extension template: its type, name, help text, default value, access
 * flags and option list. When no Id was assigned, the Id is derived from the name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// One field definition from an extension; persisted as a Field element in the definition file.
    /// </summary>
    [DataContract]
    public class ExtensionConfigurationField
    {
        private List<KeyValuePair<string, string>> m_Options;
        /// <summary>
        /// \W matches every non-word character, so the Name "First Name!" yields the Id
        /// "FirstName".
        /// </summary>
        private static readonly Regex m_IdPattern = new Regex(@"\W");
        private string m_Id;

        [DataMember]
        public ConfigurationFieldType Type { get; set; }

        [DataMember]
        public string Id 
        {
            get
            {
                // The Id is derived from Name on the first read while it is empty, then kept, so a
                // later Name change leaves it as is. A null Name makes Regex.Replace throw
                // ArgumentNullException.
                if (m_Id.IsEmpty())
                {
                    m_Id = m_IdPattern.Replace(Name, string.Empty);
                }
                return m_Id;
            }
            set
            {
                this.m_Id = value;
            }
        }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string HelpText { get; set; }
        [DataMember]
        public string DefaultValue { get; set; }
        [DataMember]
        public bool AdminOnly { get; set; }
        [DataMember]
        public bool MultipleValue { get; set; }

        /// <summary>
        /// Just for options types, key/value pairs - dropdown or radio buttons etc.
        /// </summary>
        [DataMember]
        public List<KeyValuePair<string, string>> Options 
        {
            get
            {
                // The setter may store null; the next read replaces it with an empty list.
                if (m_Options == null)
                    m_Options = new List<KeyValuePair<string, string>>();
                return m_Options;
            }
            set
            {
                m_Options = value;
            }
        }
    }
}
