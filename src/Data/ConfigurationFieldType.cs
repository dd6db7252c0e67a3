using System.Collections.Generic;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 of an unset field matches no member.
    /// </summary>
    public enum ConfigurationFieldType
    {
        /// <summary>
        /// A single value field, could be any type of value.
        /// </summary>
        TEXT = 1,
        /// <summary>
        /// A number, used to mark priority etc.
        /// </summary>
        NUMBER,
        /// <summary>
        /// Options are single choice, to assign only one value
        /// </summary>
        OPTION,
        /// <summary>
        /// List of groups defined in Tridion.
        /// Fetched through the Core Service.
        /// </summary>
        GROUPS,
        /// <summary>
        /// Color type of field. Selected out of color picker
        /// etc.
        /// </summary>
        COLOR
    }
}
