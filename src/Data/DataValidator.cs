using System.Collections.Generic;
using System.Linq;

using Dormedor.Extensions.Configuration;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// DataValdator used to validate extension definitions for consitency
    /// </summary>
    public static class DataValidator
    {
        /// <summary>
        /// Check whether a definition is valid
        /// </summary>
        /// <param name="definition"></param>
        /// <returns></returns>
        public static bool IsValidDefinition(ExtensionConfiguration definition)
        {
            //Do field check

            bool valid = false;

            // Only field names are checked here. Field types and options are not validated.
            valid = AreValidFields(definition.Fields);

            return valid;
        }

        /// <summary>
        /// Check whether definition fields are valid or not
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static bool AreValidFields(IEnumerable<ExtensionConfigurationField> fields)
        {
            // A null collection throws instead of returning false, so this method never returns
            // false.
            if (fields == null)
            {
                Logger.DebugFormat("[DataValidator.AreValidFields]: Fields collection is null!");
                // The message says "empty" although this branch only runs for a null collection.
                // An empty collection passes.
                throw new InvalidDefinitionException("Fields collection is empty", "fields");
            }
            else
            {

                Logger.DebugFormat("[DataValidator.AreValidFields]: About to check {0} fields", fields.Count());
                // The fields are enumerated three times: twice for Count and once in the loop.
                List<string> names = new List<string>(fields.Count());
                foreach (var field in fields)
                {
                    // The check is case-sensitive and ordinal, so "Title" and "title" are both
                    // allowed.
                    if (names.Contains(field.Name))
                        throw new InvalidDefinitionException("Duplicate field name found", field.Name);

                    names.Add(field.Name);
                }
            }

            return true;
        }
    }
}
