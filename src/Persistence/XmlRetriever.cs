/*
 * Reads extension definitions and per-user setting values from XML files under the configured data
 * root, one folder per extension name, and keeps parsed results in the ASP.NET cache with a
 * dependency on the source file, so editing the file evicts them. RetrieveExtensionDefinition
 * parses the definition file and keeps admin-only fields for admin users only. RetrieveUserValues
 * reads the user's values file and the shared admin values file through the private overload,
 * merges the admin fields into the user's result and then drops ordinary fields shadowed by an
 * admin field. File loads happen under PersistenceFactory.PersistenceLock, while parsing and
 * caching happen outside it. Cache keys join the file path with an admin flag, and copies keep
 * cached value objects apart from what callers change.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Xml.Linq;

using Tridion;

using Dormedor.Extensions.Configuration;
using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Persistence
{
    public class XmlRetriever : IExtensionsRetriever
    {
        #region IExtensionsRetriever Members

        public ExtensionConfigurationValues RetrieveUserValues(string name, User user)
        {
            // Each extension has its own folder under DataRoot named after the extension; file
            // names come from patterns in Constants filled with the extension name and, for user
            // files, the user's FileNameId.
            string extensionDir = Path.Combine(Config.Application.DataRoot, name);

            string valuesFile = Path.Combine(extensionDir, string.Format(Constants.STORE_USER_VALUE_PATTERN, name, user.FileNameId));

            Logger.Debug(this, "[RetrieveUserValues]: will attempt to load values for user: '{0}' from: '{1}'", user.Name, valuesFile);

            // The private overload returns a fresh object even when the file is missing, with
            // Exists false, so the merge below can run in every case.
            ExtensionConfigurationValues extValues = RetrieveUserValues(valuesFile, name, user);

            // The admin values file name has no user part, so every user reads the same file.
            string adminFile = Path.Combine(extensionDir, string.Format(Constants.STORE_ADMIN_VALUE_PATTERN, name));

            Logger.Debug(this, "[RetrieveUserValues]: will attempt to load admin values for user: '{0}' from: '{1}'", user.Name, adminFile);

            ExtensionConfigurationValues adminValues = RetrieveUserValues(adminFile, name, user);

            // The result counts as found if either file had fields. Only the AdminFields of the
            // admin file are taken and its ordinary Fields are dropped; if the admin file has no
            // fields, admin-flagged values from the user's own file stay.
            extValues.Exists = extValues.Exists || adminValues.Exists;

            if (adminValues.Exists)
                extValues.AdminFields = adminValues.AdminFields;

            Logger.Debug(this, "[RetrieveUserValues]: for extension '{0}' found {1} fields and {2} admin fields", name, extValues.Fields.Count, extValues.AdminFields.Count);

            if (extValues.Exists)
            {
                // Runs after the merge, so an admin value wins over the user's own value for a
                // field of the same name.
                RemoveDuplicates(extValues);
                // This stores a copy of the merged result under the user file's key with the admin
                // flag, so the caller's changes to the result stay out of the cache. The inner call
                // stores its per-file result under the same path with the flag false, so the two
                // entries only collide for a non-admin user.
                CacheConfigurationObject(Copy(extValues), valuesFile, user.IsAdmin);

            }

            return extValues;
        }

        public ExtensionConfiguration RetrieveExtensionDefinition(string name, User user)
        {
            string extensionDir = Path.Combine(Config.Application.DataRoot, name);

            // The definition file is shared by all users; the admin flag in the cache key keeps
            // the admin and non-admin field lists apart.
            string definitionFile = Path.Combine(extensionDir, string.Format(Constants.STORE_DEF_PATTERN, name));

            //First we try to retrieve the definition from cache
            ExtensionConfiguration configuration = GetCachedItem<ExtensionConfiguration>(definitionFile, user.IsAdmin);

            //We couldn't find a cached item so we're going to parse it.
            if (configuration == null)
            {

                Logger.Debug(this, "[RetrieveExtensionDefinition]: will load definition for '{0}' from: '{1}'", name, definitionFile);

                XDocument extDef = null;

                // This object is returned without fields when the file is missing, the names
                // differ or no Field elements exist; such results are not cached, so the file is
                // checked again on the next call.
                configuration = new ExtensionConfiguration()
                {
                    Name = name

                };
                // Only lock while writing/reading from file

                lock (PersistenceFactory.PersistenceLock)
                {
                    // Only the load runs under the shared lock, so it does not overlap other code
                    // that takes the same lock.
                    if (File.Exists(definitionFile))
                    {
                        extDef = XDocument.Load(definitionFile);
                    }
                    else
                    {
                        Logger.Debug(this, "[RetrieveExtensionDefinition]: Extension file: '{0}' was not found on disk", definitionFile);
                    }

                }

                if (extDef != null)
                {
                    // Element and Attribute return null when absent, so a file without the
                    // extensionDefinition root, its name attribute, or a Description, Title or
                    // Fields child throws NullReferenceException rather than giving an empty
                    // result.
                    XElement extDefElem = extDef.Element("extensionDefinition");
                    var extDefNameAttr = extDefElem.Attribute("name").Value;

                    // Names are compared after ToLower, so "MyExt" in the file matches a request
                    // for "myext"; on a mismatch nothing from the file is used.
                    if (extDefNameAttr.ToLower() == name.ToLower())
                    {
                        configuration.Description = extDefElem.Element("Description").Value;
                        configuration.Title = extDefElem.Element("Title").Value;

                        var fieldsXml = from f in extDefElem.Element("Fields").Elements("Field")
                                        select f;

                        List<XElement> fields = fieldsXml.ToList();

                        if (fields.Count > 0)
                        {
                            configuration.Exists = true;

                            Logger.Debug(this, "[RetrieveExtensionDefinition]: found {0} fields for extension: '{1}'", fields.Count, name);

                            foreach (XElement field in fields)
                            {

                                ExtensionConfigurationField def = CreateField(field);

                                // Equivalent to "not admin-only, or the user is an admin":
                                // admin-only fields are skipped for other users.
                                if (!def.AdminOnly || (def.AdminOnly && user.IsAdmin))
                                {
                                    configuration.AddField(def);
                                }
                            }

                            // Exists is already true, but a non-admin user can end with no fields
                            // when all of them are admin-only; that result is then not cached.
                            if (configuration.Fields.Count() > 0)
                                CacheConfigurationObject(configuration, definitionFile, user.IsAdmin);
                        }
                        else
                        {
                            Logger.Debug(this, "[RetrieveExtensionDefinition]: Didnt find any fields for extension: '{0}'", name);
                        }
                    }
                    else
                    {
                        Logger.Warning(this, "[RetrieveExtensionDefinition]:  Found definition in file but name in XML is '{0}' - different from: '{1}", extDefNameAttr, name);
                    }
                }


            }

            return configuration;
        }

        #endregion

        /// <summary>
        /// For each admin value, removes the first ordinary field with the same name, compared
        /// case-sensitively; for example, Fields [a, b] with AdminFields [b] leaves Fields [a].
        /// Only one match is removed per admin value. Removing while looping is allowed because the
        /// loop walks AdminFields, not Fields.
        /// </summary>
        private void RemoveDuplicates(ExtensionConfigurationValues extValues)
        {
            //If we have overlapping fields, that is if there is field which is defined as normal field 
            //and also as an Admin overriding field
            foreach (var admin in extValues.AdminFields)
            {
                var conflicting = from f in extValues.Fields
                                  where f.Name == admin.Name
                                  select f;

                if (conflicting.Count() > 0)
                {
                    Logger.Debug(this, "[RemoveDuplicates]: Found duplicate for field: '{0}' in Fields collection for extension: '{1}'", admin.Name, extValues.Name);
                    extValues.Fields.Remove(conflicting.First());
                }
            }
        }

        /// <summary>
        /// Loads one values file from cache or disk and returns a copy of it.
        /// </summary>
        private ExtensionConfigurationValues RetrieveUserValues(string getFrom, string name, User user)
        {
            XDocument extDef = null;

            // Per-file entries are looked up with the admin flag false, matching how they are
            // stored below.
            ExtensionConfigurationValues extValues = GetCachedItem<ExtensionConfigurationValues>(getFrom, false);

            if (extValues == null)
            {
                // The User set here stays on the cached object and on every copy made from it.
                extValues = new ExtensionConfigurationValues()
                {
                    Name = name,
                    User = user
                };

                // Only lock while writing/reading from file
                lock (PersistenceFactory.PersistenceLock)
                {
                    if (File.Exists(getFrom))
                    {
                        extDef = XDocument.Load(getFrom);
                    }
                    else
                    {
                        Logger.Debug(this, "[RetrieveUserValues]: Values file '{0}' was not found on disk for user: '{1}'", getFrom, user.Name);
                    }

                }

                if (extDef != null)
                {
                    XElement extDefElem = extDef.Element("extensionDefinitionValues");
                    var extDefNameAttr = extDefElem.Attribute("name").Value;

                    if (extDefNameAttr.ToLower() == name.ToLower())
                    {

                        // Keeps the name as spelled in the file, which may differ in case from the
                        // requested name.
                        extValues.Name = extDefNameAttr;

                        var fieldsXml = from f in extDefElem.Element("Fields").Elements("FieldValue")
                                        select f;

                        List<XElement> fields = fieldsXml.ToList();

                        if (fields.Count > 0)
                        {
                            // Exists means the file had at least one FieldValue; an empty Fields
                            // element leaves it false, and the result is not cached.
                            extValues.Exists = true;
                            foreach (XElement field in fields)
                            {
                                ExtensionConfigurationFieldValue fieldValue = CreateFieldValue(field);

                                // Each value goes to AdminFields or Fields by its own admin
                                // attribute, whichever file it appears in.
                                if (fieldValue.AdminOnly)
                                    extValues.AdminFields.Add(fieldValue);
                                else
                                    extValues.Fields.Add(fieldValue);
                            }
                        }
                        else
                        {
                            Logger.Debug(this, "[RetrieveUserValues]: Didnt find any fields in file: '{0}'", getFrom);
                        }
                    }
                    else
                    {
                        Logger.Warning(this, "[RetrieveUserValues]:  Found values in file but name in XML is '{0}' - different from: '{1}", extDefNameAttr, name);
                    }

                }

                if (extValues.Exists)
                {
                    Logger.Debug(this, "[RetrieveUserValues]: Successfully retrieved {0} Values and {1} Admin Values from file: '{2}'",
                        extValues.Fields.Count,
                        extValues.AdminFields.Count,
                        getFrom);
                    // Stored with the admin flag false whatever the user, so the shared admin file
                    // has a single entry for all users.
                    CacheConfigurationObject(extValues, getFrom, false);
                }
            }

            // A copy, so merging into it leaves the cached per-file object as the file holds it.
            return Copy(extValues);
        }

        /// <summary>
        /// Builds new value objects and new Values lists, so changing a copy's lists or field
        /// values leaves the source untouched; the User object is shared, not copied.
        /// </summary>
        private static ExtensionConfigurationValues Copy(ExtensionConfigurationValues source)
        {
            Func<ExtensionConfigurationFieldValue, ExtensionConfigurationFieldValue> copyField = f => new ExtensionConfigurationFieldValue()
            {
                Id = f.Id,
                Name = f.Name,
                AdminOnly = f.AdminOnly,
                Type = f.Type,
                Values = new List<string>(f.Values)
            };

            return new ExtensionConfigurationValues()
            {
                Name = source.Name,
                User = source.User,
                Exists = source.Exists,
                Fields = source.Fields.Select(copyField).ToList(),
                AdminFields = source.AdminFields.Select(copyField).ToList()
            };
        }

        private ExtensionConfigurationFieldValue CreateFieldValue(XElement def)
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException when the type
            // attribute names no ConfigurationFieldType member; missing id, name or type
            // attributes, or a missing Values element, throw NullReferenceException.
            ConfigurationFieldType type = (ConfigurationFieldType)Enum.Parse(typeof(ConfigurationFieldType), def.Attribute("type").Value);

            ExtensionConfigurationFieldValue value = new ExtensionConfigurationFieldValue()
            {
                Id = def.Attribute("id").Value,
                Name = def.Attribute("name").Value,
                AdminOnly = def.Attribute("admin").AsBool(),
                Type = type

            };

            var valuesXml = from v in def.Element("Values").Elements("Value")
                            select v;

            List<XElement> values = valuesXml.ToList();

            foreach (XElement val in values)
            {
                value.Values.Add(val.Value);
            }

            return value;
        }

        private ExtensionConfigurationField CreateField(XElement def)
        {
            ConfigurationFieldType type = (ConfigurationFieldType)Enum.Parse(typeof(ConfigurationFieldType), def.Attribute("type").Value);

            ExtensionConfigurationField extField = new ExtensionConfigurationField()
            {
                Id = def.Attribute("id").Value,
                Name = def.Attribute("name").Value,
                Type = type,
                AdminOnly = def.Attribute("admin").AsBool(),
                MultipleValue = def.Attribute("multiple").AsBool()
            };

            // Only OPTION and GROUPS fields may hold several values; a field of any other type
            // stored with multiple set is logged and read as single-valued.
            if (extField.MultipleValue)
            {
                if (type != ConfigurationFieldType.OPTION && type != ConfigurationFieldType.GROUPS)
                {
                    Logger.Warning(this, "[CreateField]: field '{0}' was incorrectly stored as multi-valued when its type: '{1}' doesnt allow this", extField.Name, type);
                    extField.MultipleValue = false;
                }
            }

            XElement defaultValue = def.Element("Default");
            // Missing Default or HelpText elements become empty strings rather than null.
            extField.DefaultValue = defaultValue != null ? defaultValue.Value : string.Empty;

            XElement helpText = def.Element("HelpText");
            extField.HelpText = helpText != null ? helpText.Value : string.Empty;

            XElement options = def.Element("Options");
            if (options != null)
            {
                var optionsXml = from o in options.Elements("Option")
                                 select o;

                List<XElement> opts = optionsXml.ToList();

                foreach (XElement option in opts)
                {
                    // Each Option needs both key and value attributes, or reading it throws; pairs
                    // are added in document order.
                    KeyValuePair<string, string> keyValue = new KeyValuePair<string, string>(option.Attribute("key").Value, option.Attribute("value").Value);
                    extField.Options.Add(keyValue);
                }
            }
            else
            {
                // An OPTION field without an Options element is still returned, with only a
                // warning logged.
                if (extField.Type == ConfigurationFieldType.OPTION)
                    Logger.Warning(this, "[CreateField]: Field '{0}' is set to type 'OPTION' but no options found in XML", extField.Name);
            }
            return extField;
        }

        /// <summary>
        /// The key joins the path and the flag's text, for example "values.xml" with true gives
        /// "values.xml_True". Outside a web request HttpContext.Current is null, the property
        /// access throws and the catch logs it, so nothing is cached but callers still get their
        /// result.
        /// </summary>
        private void CacheConfigurationObject(ExtensionConfigurationBase config, string fileName, bool admin)
        {
            try
            {
                var cacheKey = string.Format("{0}_{1}", fileName, admin);

                var myCache = HttpContext.Current.Cache;

                if (myCache != null)
                {
                    // Cache.Add leaves an existing entry under the same key in place instead of
                    // replacing it; the file dependency evicts the entry once the file changes.
                    myCache.Add(cacheKey, config, new CacheDependency(fileName), Cache.NoAbsoluteExpiration, Cache.NoSlidingExpiration, CacheItemPriority.Normal, null);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(this, "[CacheConfigurationObject]: Failed to cache configuration for file: '{0}'", ex, fileName);
            }
        }

        /// <summary>
        /// Returns null on a miss, on an entry of another type, or when no request context exists,
        /// so callers fall back to reading the file.
        /// </summary>
        private T GetCachedItem<T>(string fileName, bool admin) where T : ExtensionConfigurationBase
        {
            var item = default(T);
            try
            {
                var cacheKey = string.Format("{0}_{1}", fileName, admin);

                var myCache = HttpContext.Current.Cache;
                if (myCache != null)
                {
                    item = myCache.Get(cacheKey) as T;

                    if (item != null)
                    {
                        Logger.Debug(this, "[GetCachedItem]: Found cached item for file: '{0}'", fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(this, "[GetCachedItem]: Failed to retrieve cached item for: '{0}'", ex, fileName);
            }

            return item;
        }
    }
}
