/*
 * Supplies the name and existence flag shared by extension definitions and value sets, both
 * serialized as data contract members.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// Base class for all configuration types which deal with what an extension 
    /// has to have at minimum
    /// </summary>
    [DataContract]
    public abstract class ExtensionConfigurationBase
    {
        /// <summary>
        /// Must be a unique name!
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// AddDefaultValues sets this to true once it adds any default value.
        /// </summary>
        [DataMember]
        public bool Exists { get; set; }
    }
}
