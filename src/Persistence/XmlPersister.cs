/*
 * Writes extension definitions and per-user field values as indented UTF-8 XML files under the
 * configured data root, with one folder per extension name. Each public method resolves the
 * folder, then, under PersistenceFactory.PersistenceLock, creates it, builds the file name from a
 * Constants pattern, checks that the path stays inside the data root and overwrites the file. User
 * values are split by AdminOnly: non-admin fields go to the user's own file, and admin fields go
 * to a shared admin file written only for admin users.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Dormedor.Extensions.Data;

namespace Dormedor.Extensions.Persistence
{
    public class XmlPersister : IExtensionsPersister
    {
        #region Public methods

        /// <summary>
        /// Throws ArgumentNullException when the name is empty. The user file combines the name
        /// with user.FileNameId; for example, extension "tabs" and id "u1" give tabs_u1_values.xml
        /// in the tabs folder.
        /// </summary>
        public void PersistUserSettings(string name, User user, IEnumerable<ExtensionConfigurationFieldValue> fieldValues)
        {
            if (!name.IsEmpty())
            {
                // Resolved outside the lock; this call already throws when the name leads outside
                // the data root, for example "..\\other".
                string saveFolder = GetSaveFolderPath(name);
                lock (PersistenceFactory.PersistenceLock)
                {
                    CreateSaveFolder(saveFolder);
                    string userSaveFileName = Path.Combine(saveFolder, String.Format(Constants.STORE_USER_VALUE_PATTERN, name, user.FileNameId));
                    EnsureWithinDataRoot(userSaveFileName);
                    Logger.Debug(this, "[PersistUserSettings]: will save user '{0}' values for extension: '{1}', to: '{2}'", user.Name, name, userSaveFileName);
                    PersistUserSettings(fieldValues, userSaveFileName, name, user.Id, false);
                }
                // Only admins write the admin file, so admin-only values sent by other users end
                // up in neither file.
                if (user.IsAdmin)
                {
                    //save admin fields, if there are any
                    Logger.Debug(this, "[PersistUserSettings]: checking whether extension: '{0}' has admin fields to store", name);
                    if(ContainsAdminFields(fieldValues)) {
                        lock (PersistenceFactory.PersistenceLock)
                        {
                            CreateSaveFolder(saveFolder);
                            string adminFile = Path.Combine(saveFolder, String.Format(Constants.STORE_ADMIN_VALUE_PATTERN, name));
                            EnsureWithinDataRoot(adminFile);
                            Logger.Debug(this, "[PersistUserSettings]: will save Admin values for extension: '{0}', to: '{1}'", name, adminFile);
                            // admin=true keeps only AdminOnly fields; with fields A (admin) and B
                            // (not), B went to the user file above and A goes here.
                            PersistUserSettings(fieldValues, adminFile, name, user.Id, true);
                        }
                    }
                }
            }
            else throw new ArgumentNullException("name", "Extension name for values is null!");
        }

        /// <summary>
        /// Returns at the first AdminOnly value; an empty sequence gives false, so no admin file is
        /// written.
        /// </summary>
        private bool ContainsAdminFields(IEnumerable<ExtensionConfigurationFieldValue> fieldValues)
        {
            foreach (ExtensionConfigurationFieldValue fv in fieldValues)
            {
                if (fv.AdminOnly) return true;
            }
            return false;
        }
        /// <summary>
        /// FileMode.Create replaces any earlier file, so each save overwrites the stored values
        /// instead of merging them. The admin file also records the id of the admin who saved it.
        /// </summary>
        private void PersistUserSettings(IEnumerable<ExtensionConfigurationFieldValue> fieldValues, string saveTo, string name, string userId, bool admin)
        {
            using (FileStream fs = new FileStream(saveTo, FileMode.Create, FileAccess.Write))
            {
                using (var xWriter = XmlWriter.Create(fs, new XmlWriterSettings { Indent = true, Encoding = System.Text.Encoding.UTF8 }))
                {
                    xWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                    xWriter.WriteStartElement("extensionDefinitionValues");
                    xWriter.WriteAttributeString("name", name);
                    xWriter.WriteAttributeString("user", userId);
                    xWriter.WriteStartElement("Fields");
                    foreach (var fv in fieldValues)
                    {
                        WriteFieldValueXml(xWriter, fv, admin);
                    }
                    xWriter.WriteEndElement();
                    xWriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Unlike PersistUserSettings, this method does not check the name for emptiness; a null
        /// name makes Path.Combine throw ArgumentNullException. Any previous definition file is
        /// replaced.
        /// </summary>
        public void PersistExtensionDefinition(string name, string description, string title, IEnumerable<ExtensionConfigurationField> fields)
        {
            var saveFolder = GetSaveFolderPath(name);

            lock (PersistenceFactory.PersistenceLock)
            {
                CreateSaveFolder(saveFolder);

                string saveTo = Path.Combine(saveFolder, String.Format(Constants.STORE_DEF_PATTERN, name));
                EnsureWithinDataRoot(saveTo);

                Logger.Debug(this, "[PersistExtensionDefinition]: will save definition for '{0}' to: '{1}'", name, saveTo);

                using (FileStream fs = new FileStream(saveTo, FileMode.Create, FileAccess.Write))
                {
                    using (var xWriter = XmlWriter.Create(fs, new XmlWriterSettings() { Indent = true, Encoding = System.Text.Encoding.UTF8 }))
                    {
                        xWriter.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                        xWriter.WriteStartElement("extensionDefinition");
                        xWriter.WriteAttributeString("name", name);
                        xWriter.WriteElementString("Description", description);
                        xWriter.WriteElementString("Title", title);
                        xWriter.WriteStartElement("Fields");
                        foreach (var f in fields)
                        {
                            WriteFieldXml(xWriter, f);
                        }
                        xWriter.WriteEndElement();
                        xWriter.WriteEndElement();
                    }
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Called inside the lock so that the existence check and the creation do not interleave
        /// with other holders of the same lock.
        /// </summary>
        private void CreateSaveFolder(string saveFolder)
        {
            if (!Directory.Exists(saveFolder))
            {
                Logger.Debug(this, "[PersistExtensionDefinition]: About to create folder: '{0}'", saveFolder);
                Directory.CreateDirectory(saveFolder);
            }
        }

        /// <summary>
        /// A rooted name replaces DataRoot in Path.Combine and is then rejected by
        /// EnsureWithinDataRoot.
        /// </summary>
        private string GetSaveFolderPath(string name)
        {
            string saveFolder = Path.Combine(Configuration.Config.Application.DataRoot, name);
            EnsureWithinDataRoot(saveFolder);
            return saveFolder;
        }

        /// <summary>
        /// Path.GetFullPath normalizes "..", relative segments and alternate separators on both
        /// paths before they are compared. The root gets exactly one trailing separator, so a
        /// sibling folder such as data2 does not match data as a prefix. The comparison ignores
        /// case, and an empty DataRoot means the current directory.
        /// </summary>
        private void EnsureWithinDataRoot(string path)
        {
            string dataRoot = Configuration.Config.Application.DataRoot;
            string root = Path.GetFullPath(String.IsNullOrEmpty(dataRoot) ? "." : dataRoot)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException(String.Format("Path '{0}' is outside of the data root.", path), "name");
        }

        /// <summary>
        /// Writes the field only when its AdminOnly flag equals admin, so each file receives one
        /// side of the split. Every entry in Values becomes its own Value element, and the Values
        /// getter returns an empty list rather than null.
        /// </summary>
        private void WriteFieldValueXml(XmlWriter xWriter, ExtensionConfigurationFieldValue fv, bool admin)
        {
            if (fv.AdminOnly == admin)
            {
                xWriter.WriteStartElement("FieldValue");
                xWriter.WriteAttributeString("id", fv.Id);
                xWriter.WriteAttributeString("name", fv.Name);
                xWriter.WriteAttributeString("type", fv.Type.ToString());
                xWriter.WriteAttributeString("admin", fv.AdminOnly.ToString());
                xWriter.WriteStartElement("Values");
                foreach (string value in fv.Values)
                {
                    xWriter.WriteElementString("Value", value);
                }
                xWriter.WriteEndElement();
                xWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Options is written only when it is not null; an empty collection still produces an empty
        /// Options element.
        /// </summary>
        private void WriteFieldXml(XmlWriter xWriter, ExtensionConfigurationField field)
        {
            xWriter.WriteStartElement("Field");
            xWriter.WriteAttributeString("id", field.Id);
            xWriter.WriteAttributeString("name", field.Name);
            xWriter.WriteAttributeString("type", field.Type.ToString());
            xWriter.WriteAttributeString("admin", field.AdminOnly.ToString());
            xWriter.WriteAttributeString("multiple", field.MultipleValue.ToString());
            xWriter.WriteElementString("Default", field.DefaultValue);
            xWriter.WriteElementString("HelpText", field.HelpText);
            if (field.Options != null)
            {
                xWriter.WriteStartElement("Options");
                foreach (var o in field.Options)
                {
                    xWriter.WriteStartElement("Option");
                    xWriter.WriteAttributeString("key", o.Key);
                    xWriter.WriteAttributeString("value", o.Value);
                    xWriter.WriteEndElement();
                }
                xWriter.WriteEndElement();
            }
            xWriter.WriteEndElement();
        }

        #endregion

    }

}
