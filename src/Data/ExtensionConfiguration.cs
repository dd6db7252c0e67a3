using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dormedor.Extensions.Data
{
    [DataContract]
    public class ExtensionConfiguration : ExtensionConfigurationBase
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public IEnumerable<ExtensionConfigurationField> Fields { get; set; }
    }
}
