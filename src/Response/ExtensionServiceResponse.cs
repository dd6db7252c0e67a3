using System.Runtime.Serialization;
using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Response
{
    /// <summary>
    /// ExtensionServiceResponse :   response datacontract for the call: METHODCALL/GetExtensionsDefinitions().
    /// Response definition
    /// to be returned from the service to
    /// the UI extensions, with an entire
    /// extensions definition to be configured
    /// on a client.
    /// </summary>
    [DataContract]
    public class ExtensionServiceResponse : ServiceResponse
    {

        #region Public Properties
        /// <summary>
        /// Extension defintiion to configure on the UI.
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
