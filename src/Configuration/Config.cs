/*
 * Gives process-wide access to the custom configuration section registered as
 * ManagerConfigurationSection, loading it on first use and keeping it in a static field, with
 * Application as a shortcut to its application element.
 */
using System.Configuration;

namespace Dormedor.Extensions.Configuration
{    
    public static class Config
    {

        #region Public Static Properties
        public static ManagerConfigurationSection Section
        {
            get
            {
                // If the section is absent or of another type, the as-cast yields null, so nothing
                // is kept and the lookup runs again on the next read.
                if (m_Configuration == null)
                    m_Configuration = ConfigurationManager.GetSection("ManagerConfigurationSection") as ManagerConfigurationSection;

                return m_Configuration;
            }
        }

        public static ApplicationConfigurationElement Application
        {
            get
            {
                return Section.Application;
            }
        }
        #endregion Public Static Properties


        #region Private Fields
        private static ManagerConfigurationSection m_Configuration = null;
        #endregion Private Fields
    }
}
