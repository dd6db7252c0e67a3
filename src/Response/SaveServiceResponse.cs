using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Response
{
    /// <summary>
    /// SaveServiceResponse : Response for a save extensions service. Example: Save point service call, and when saving a group. 
    /// </summary>
    [DataContract]
    public class SaveServiceResponse : ServiceResponse
    {
        /// <summary>
        /// Created on first access, so callers can add statuses without a null check. A
        /// deserialized response may also set it directly.
        /// </summary>
        private List<ExtensionSaveStatus> m_Statuses;

        /// <summary>
        /// Add SaveStatus for each extension item we attempt to save.
        /// </summary>
        /// <fieldType>Property</fieldType>
        /// <returns>List&lt;ExtensionSaveStatus&gt;</returns>
        /// <visibility>public</visibility>
        [DataMember]
        public List<ExtensionSaveStatus> Statuses
        {
            get 
            {
                if (m_Statuses == null)
                    m_Statuses = new List<ExtensionSaveStatus>();

                return m_Statuses;
            }

            set { m_Statuses = value; }
        }

        /// <summary>
        /// Number of items we attempted to save that failed
        /// </summary>
        /// <fieldType>Property</fieldType>
        /// <returns>Int32</returns>
        /// <visibility>public</visibility>
        [DataMember]
        public int NumberOfFailed { get; set; }



    }
}
