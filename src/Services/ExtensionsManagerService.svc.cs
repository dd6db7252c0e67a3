/*
 * Implements the WCF extensions manager service. It stores an extension's field definitions,
 * returns a definition together with the current user's values and defaults, returns those values
 * alone, and saves values for several extensions. Every operation resolves the caller through
 * TridionSecurityHelper and reaches storage through PersistenceFactory.Instance. Failures are
 * logged and reported through the response's Success, IsError and Message fields instead of as
 * faults, with the one exception noted in SaveUserValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Dormedor.Extensions.Data;
using Dormedor.Extensions.Persistence;
using Dormedor.Extensions.Response;
using Dormedor.Extensions.Security;

namespace Dormedor.Extensions.Services
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ExtensionsManagerService : IExtensionsManagerService
    {
        #region Service [management]
        /// <summary>
        /// Fields are validated before persisting, so nothing is written when validation throws.
        /// Every exception is caught and turned into a response with Success false.
        /// </summary>
        public ServiceResponse StoreExtensionDefinition(string name, string description, string title, IEnumerable<ExtensionConfigurationField> fields)
        {
            string message = string.Empty;
            bool status = false;
            try
            {
                Logger.Debug(this, "[StoreExtensionDefinition]: Recevied request to store extension definition with name: '{0}'", name);
                DataValidator.AreValidFields(fields);
                PersistenceFactory.Instance.Persister.PersistExtensionDefinition(name, description, title, fields);
                Logger.Debug(this, "[StoreExtensionDefinition]: Successfully persisted extension definition: '{0}'", name);
                status = true;
                message = "Extension stored successfully";
            }
            catch (InvalidDefinitionException ex)
            {
                Logger.Error(this, "[StoreExtensionDefinition]: invalid  extension '{0}' definition!", ex, name);
                // Every InvalidDefinitionException is reported with this duplicate-name text,
                // built from its Parameter.
                message = string.Format("Found duplicate field name: '{0}'", ex.Parameter);
            }
            catch (Exception ex)
            {
                Logger.Error(this, "[StoreExtensionDefinition]: failed to store extension '{0}' definition", ex, name);
                message = "Unexpected Error Occurred!";
            }
            return new ServiceResponse { Success = status, Message = message };
        }
        #endregion

        #region Service [retrieval]

        /// <summary>
        /// Builds the response in three steps: resolve the user, load the definition, then load the
        /// values and merge in defaults. A failed user lookup sets IsError and skips the rest, so
        /// no Extension is returned.
        /// </summary>
        public ExtensionServiceResponse GetExtension(string name)
        {
            User user = null;
            ExtensionServiceResponse response = new ExtensionServiceResponse();
            Logger.Debug(this, "[GetExtensionDefinition]: Received call for extension with name: '{0}'", name);
            try
            {
                user = TridionSecurityHelper.GetUserInfo();
            }
            catch (Exception ex)
            {
                Logger.Error(this, "[GetExtensionDefinition]: failed to get user data from tridion", ex);
                response.IsError = true;
                response.Message = "Failed to retrieve user information from Tridion";
            }
            if (user != null)
            {
                try
                {
                    ExtensionConfiguration extensionDefinition = PersistenceFactory.Instance.Retriever.RetrieveExtensionDefinition(name, user);
                    // A missing definition becomes an empty one whose Exists is false, so the
                    // response still succeeds, with no fields.
                    if (extensionDefinition == null) extensionDefinition = new ExtensionConfiguration();
                    response.Extension = extensionDefinition;
                    response.Success = true;
                    // Exists only selects the log message here.
                    if (extensionDefinition.Exists)
                    {
                        Logger.Debug(this, "[GetExtensionDefinition]: Found definition for: '{0}' with {1} fields", name, extensionDefinition.Fields.Count());
                    }
                    else
                    {
                        Logger.Debug(this, "[GetExtensionDefinition]: Couldnt find a stored definition for extension: '{0}'", name);
                    }

                    // Calls the public values operation, which resolves the user a second time.
                    ValueServiceResponse valuesResponse = GetExtensionValues(name);
                    if (valuesResponse.Success)
                    {
                        response.Values = valuesResponse.Values;
                    }
                    else
                    {
                        Logger.Warning(this, "[GetExtensionDefinition]: Failed to get extension values for extension: '{0}', user: '{1}'", name, user.Name);
                    }

                    // When the values loaded, response.Values refers to this same object, so
                    // defaults added here appear in the response. Any error inside is logged by
                    // AddDefaultValues and not rethrown.
                    DataUtilities.AddDefaultValues(extensionDefinition, valuesResponse.Values);
                }
                catch (Exception ex)
                {
                    Logger.Error(this, "[GetExtensionDefinition]: Failed to retrieve extension definition with name: '{0}'",ex ,name);
                    response.Message = "Unexpected Error occurred";
                    response.IsError = true;
                }
            }
            return response;
        }

        #endregion

        #region Service [Values]

        /// <summary>
        /// Follows the same pattern as GetExtension: resolve the user, then retrieve. A null result
        /// becomes an empty ExtensionConfigurationValues with Exists false, so Success is true even
        /// when nothing is stored.
        /// </summary>
        public ValueServiceResponse GetExtensionValues(string name)
        {
            User user = null;
            ValueServiceResponse response = new ValueServiceResponse();
            try
            {
                user = TridionSecurityHelper.GetUserInfo();
            }
            catch (Exception ex)
            {
                Logger.Error(this, "[GetExtensionValues]: failed to get user data from tridion", ex);
                response.IsError = true;
                response.Message = "Failed to retrieve user information from Tridion";
            }
            if (user != null)
            {
                try
                {
                    ExtensionConfigurationValues values = PersistenceFactory.Instance.Retriever.RetrieveUserValues(name, user);
                    if (values == null) values = new ExtensionConfigurationValues();
                    response.Values = values;
                    response.Success = true;
                }
                catch (Exception ex)
                {
                    Logger.Error(this, "[GetExtensionValues]: Failed to retrieve extension values with name: '{0}'", ex, name);
                    response.Message = "Unexpected Error occurred";
                    response.IsError = true;
                }
            }
            return response;
        }

        #endregion

        #region Service [Save]
        /// <summary>
        /// Saves each extension on its own; a failure is recorded in that extension's status and
        /// the loop moves on. The collection is enumerated several times, and a null collection
        /// throws from Count before any try block.
        /// </summary>
        public SaveServiceResponse SaveUserValues(IEnumerable<ExtensionConfigurationValues> extensionsValues)
        {
            Logger.Debug(this, "[SaveUserValues]: Received call to store user values for {0} extensions", extensionsValues.Count());
            SaveServiceResponse response = new SaveServiceResponse();
            User user = null;
            int successfulSave = 0;

            try
            {
                // A failed user lookup leaves user null, so no extension is attempted and
                // successfulSave stays 0.
                user = TridionSecurityHelper.GetUserInfo();
            }
            catch (Exception ex)
            {
                Logger.Error(this, "[GetExtensionDefinition]: failed to get user data from tridion", ex);
                response.IsError = true;
                response.Message = "Failed to retrieve user information from Tridion";
            }
            if (user != null)
            {
                try
                {
                    // If the persister cannot be composed, the throw here is caught below and no
                    // statuses are added.
                    IExtensionsPersister persister = PersistenceFactory.Instance.Persister;
                    foreach (ExtensionConfigurationValues extensionValues in extensionsValues)
                    {
                        ExtensionSaveStatus status = new ExtensionSaveStatus() { Name = extensionValues.Name };
                        try
                        {
                            // Fields is copied before AdminFields is appended, so the caller's
                            // lists stay unchanged and the persister gets normal then admin values
                            // in one list.
                            List<ExtensionConfigurationFieldValue> fields = new List<ExtensionConfigurationFieldValue>(extensionValues.Fields);
                            fields.AddRange(extensionValues.AdminFields);
                            Logger.Debug(this, "[SaveUserValues]: About to store values for extension: '{0}' for user: '{1}'", extensionValues.Name, user.Name);
                            persister.PersistUserSettings(extensionValues.Name, user, fields);
                            status.Success = true;
                            successfulSave++;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(this, "[SaveUserValues]: Failed to store values for extension: '{0}' for user: '{1}'", ex, extensionValues.Name, user.Name);
                            status.Message = "Unexpected error caused failure to store values";

                        }
                        // A status is added for each extension whether or not it saved.
                        response.Statuses.Add(status);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(this, "[SaveUserValues]: failed to store user values for user: '{0}' definition", ex, user.Name);
                    response.IsError = true;
                    response.Message = "Unexpected Error Occurred!";
                }
            }

            // Success means every extension saved: with 5 extensions and 3 saves, Success is false
            // and NumberOfFailed is 2. With an empty collection, Success is true even after a
            // failed user lookup.
            response.Success = extensionsValues.Count() == successfulSave;
            // Replaces the message only when no earlier error has set one.
            if (!response.IsError) response.Message = response.Success ? "Successfully saved values" : "Not all extensions values stored successfully";
            response.NumberOfFailed = extensionsValues.Count() - successfulSave;

            return response;
        }

        #endregion
        #region Service [Test]

        public ServiceResponse Test()
        {
            // Always succeeds and touches neither user lookup nor storage.
            return new ServiceResponse() { Success = true, Message = "This is a test method!" };
        }
        #endregion
    }

}
