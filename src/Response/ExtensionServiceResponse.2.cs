using System.Runtime.Serialization;
using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Response
{
    /// <summary>
    /// Response definition
    /// to be returned from the service to
    /// the UI extensions, with an entire
    /// extensions definition to be configured
    /// on a client.
    /// </summary>
    [DataContract]
    public class ExtensionServiceResponse : ServiceResponse
    {
        /// <summary>
        /// Extension defintiion to configure on the UI.
        /// </summary>
        [DataMember]
        public ExtensionConfiguration Extension { get; set; }
    }
}
