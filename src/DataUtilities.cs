/*
 * Merges a definition's default values into a user's stored values, so that every field with a
 * default ends up with a value. Stored values are found by field name across both the normal and
 * the admin lists. A found value with no entries gets the default, and a missing value is created
 * holding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dormedor.Extensions.Data;

namespace Dormedor.Extensions
{
    public static class DataUtilities
    {
        /// <summary>
        /// Changes extensionValues in place and never throws: any exception, including one from a
        /// null argument, is logged, and whatever was already added stays.
        /// </summary>
        public static void AddDefaultValues(ExtensionConfiguration definition, ExtensionConfigurationValues extensionValues)
        {
            try
            {
                bool hasValues = false;
                foreach (ExtensionConfigurationField field in definition.Fields)
                {
                    if (!field.DefaultValue.IsEmpty())
                    {
                        ExtensionConfigurationFieldValue value = FindValueInCollection(field.Name, extensionValues);
                        if (value != null)
                        {
                            // A value that already holds entries keeps them; only an empty Values
                            // list receives the default, so stored user choices are never
                            // overwritten.
                            if (value.Values.Count == 0)
                            {
                                value.Values.Add(field.DefaultValue);
                                hasValues = true;
                            }
                            // Skipping creation here means a field that is already present is
                            // never added a second time.
                            continue;
                        }
                        // For example, a definition field "Color" with default "red" and no stored
                        // value becomes a new value with Values ["red"], copying Id, Name, Type
                        // and AdminOnly.
                        ExtensionConfigurationFieldValue defaultValue = new ExtensionConfigurationFieldValue()
                        {
                            AdminOnly = field.AdminOnly,
                            Id = field.Id,
                            Name = field.Name,
                            Type = field.Type
                        };
                        defaultValue.Values.Add(field.DefaultValue);
                        if (defaultValue.AdminOnly)
                        {
                            extensionValues.AdminFields.Add(defaultValue);
                        }
                        else
                        {
                            extensionValues.Fields.Add(defaultValue);
                        }
                        hasValues = true;
                    }
                }
                // Exists only ever becomes true here, even when nothing had been stored before; it
                // is never reset to false.
                if (hasValues) extensionValues.Exists = true;
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("[DataUtilities.AddDefaultValues]: Failed to add default values for extension: '{0}'", ex, definition.Name);
            }
        }

        /// <summary>
        /// Searches Fields first, then AdminFields, matching names case-sensitively, and returns
        /// the first match or null.
        /// </summary>
        private static ExtensionConfigurationFieldValue FindValueInCollection(string name, ExtensionConfigurationValues extensionValues)
        {
            ExtensionConfigurationFieldValue value = null;
            IEnumerable<ExtensionConfigurationFieldValue> fields = from v in extensionValues.Fields
                                                                    where v.Name == name
                                                                    select v;
            value = fields.FirstOrDefault();
            if (value == null)
            {
                IEnumerable<ExtensionConfigurationFieldValue> adminFields = from v in extensionValues.AdminFields
                                                                        where v.Name == name
                                                                        select v;
                value = adminFields.FirstOrDefault();
            }
            return value;
        }
    }
}
