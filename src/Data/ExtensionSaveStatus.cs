using System;
using System.Linq;
using System.Runtime.Serialization;

#pragma warning disable 1591


namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// ExtensionSaveStatus : Used to inform when an item of extension value 
    /// could not be persisted to disk, item could range from a single value 
    /// of a point to an entire group.  
    /// </summary>
    [DataContract()]
    public class ExtensionSaveStatus
    {
        #region Public Properties
        /// <summary>
        /// Could item be saved
        /// </summary>
        /// <fieldType>Property</fieldType>
        /// <returns>Boolean</returns>
        /// <visibility>public</visibility>
        [DataMember()]
        public bool Success { get; set;  }

        /// <summary>
        /// Message of problem saving
        /// </summary>
        /// <fieldType>Property</fieldType>
        /// <returns>String</returns>
        /// <visibility>public</visibility>
        [DataMember()]
        public string Message { get; set;  }

        /// <summary>
        /// Name of value that failed to save
        /// </summary>
        /// <fieldType>Property</fieldType>
        /// <returns>String</returns>
        /// <visibility>public</visibility>
        [DataMember()]
        public string Name {get;set;}
	
	
        
        #endregion Public Properties
    }
}
