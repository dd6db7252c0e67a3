/*
 * Configuration section exposing its required Application element; configuration loading fails
 * when that element is absent, since IsRequired is set.
 */
using System.Configuration;
namespace Dormedor.Extensions.Configuration
{
    public class ManagerConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("Application", IsRequired=true)]
        public ApplicationConfigurationElement Application
        {
            get { return this["Application"] as ApplicationConfigurationElement; }
        }
    }
}
