using System.Runtime.Serialization;
namespace Dormedor.Extensions.Data
{
    [DataContract]
    public abstract class ExtensionConfigurationBase
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool Exists { get; set; }
    }
}
