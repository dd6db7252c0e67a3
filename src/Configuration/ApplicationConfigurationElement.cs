/*
 * Declares the application configuration element, whose required DataRoot child is read back
 * through the element indexer as a NamedStringValueConfigurationElement.
 */
namespace Dormedor.Extensions.Configuration
{
    public class ApplicationConfigurationElement : System.Configuration.ConfigurationElement
    {
        [System.Configuration.ConfigurationProperty("DataRoot", IsRequired = true)]
        public NamedStringValueConfigurationElement DataRoot
        {
            get { return this["DataRoot"] as NamedStringValueConfigurationElement; }
        }
    }
}
