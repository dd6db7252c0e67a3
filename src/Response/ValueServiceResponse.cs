/*
 * Data-contract service response adding an extension's configuration values to the ServiceResponse
 * base.
 */
using System.Runtime.Serialization;
using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Response
{
    [DataContract]
    public class ValueServiceResponse : ServiceResponse
    {
        [DataMember]
        public Data.ExtensionConfigurationValues Values { get; set; }
    }
}
