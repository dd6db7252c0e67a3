using System.Runtime.Serialization;
using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Response
{
    /// <summary>
    /// ExtensionServiceResponse :   response datacontract for the call: METHODCALL/GetExtensionsDefinitions().
    /// </summary>
    public class ExtensionServiceResponse : ServiceResponse
    {

        #region Public Properties
        /// <summary>
        /// Extension definition
        /// </summary>
        /// <fieldType>Property</fieldType>
        /// <returns>ExtensionConfiguration</returns>
        /// <visibility>public</visibility>
        [DataMember()]        
        public ExtensionConfiguration Extension { get; set; }

        /// <summary>
        /// The current user's saved values, returned together with the definition.
        /// </summary>
        [DataMember()]
        public ExtensionConfigurationValues Values { get; set;  }
	
	
        
        #endregion Public Properties
    }
}
