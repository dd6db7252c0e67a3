using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;

using Dormedor.Extensions.Data;
using Dormedor.Extensions.Response;

namespace Dormedor.Extensions.Services
{
    /// <summary>
    /// Operations marked WebGet can also be called over HTTP GET; the others need a message body.
    /// </summary>
    [ServiceContract(Name = "ExtensionsManagerService", Namespace="Extensions")]
    public interface IExtensionsManagerService
    {
        /// <summary>
        /// Stores extension definition into an XML file from given configuration fields.
        /// Once Stored, editor user can immediately use this extension, with
        /// specified values, if there are any etc.
        /// </summary>
        /// <param name="name">Name of the extension defintiion</param>
        /// <param name="description">Description for this extension</param>
        /// <param name="title">Title for this extension</param>
        /// <param name="Fields">Collection of field definitions for this extension,
        /// Each one containing Name, Description, Type of whatever is applicable as
        /// outlined in ExtensionConfigurationField</param>
        /// <returns>ServiceResponse object which has a BOOL success
        /// flag and error message if something went wrong (can be hardly seen
        /// in Tridion from this service)</returns>
        [OperationContract]
        ServiceResponse StoreExtensionDefinition(string name, string description, string title,
               IEnumerable<ExtensionConfigurationField> Fields);

        /// <summary>
        /// Gets cached extension defintiion
        /// </summary>
        /// <param name="name">Extension name usually extracted from the
        /// Tridion page on the client.</param>
        /// <returns>ExtensionServiceResponse, which has SUCCESS flag with
        /// Extension type pupulated, if all went well.</returns>
        [OperationContract]
        [WebGet]
        ExtensionServiceResponse GetExtension(string name);

        /// <summary>
        /// Gets all persistent values from file system cached by now.
        /// Also, retrieves any user overriden values, as well as admin editable values, if persisted.
        /// </summary>
        /// <param name="name">extension pb definition name</param>
        /// <returns>
        /// RTE values with all values persisted. Admin Values, User values etc.
        /// Single returned type containing all ordered by principal
        /// </returns>
        [OperationContract]
        [WebGet]
        ValueServiceResponse GetExtensionValues(string name);

        /// <summary>
        /// Stores user values for the given extensions.
        /// </summary>
        /// <param name="extensionsValues">Collection of extension values as defined in configuration and populated
        /// on the UI</param>
        /// <returns>ServiceResponse object which has a BOOL success
        /// flag and error message if something went wrong (can be hardly seen
        /// in Tridion from this service)</returns>
        [OperationContract]
        SaveServiceResponse SaveUserValues(IEnumerable<ExtensionConfigurationValues> extensionsValues);

        /// <summary>
        /// Added for testing purposes, does nothing of any interest.
        /// </summary>
        [OperationContract]
        ServiceResponse Test();
    }
}
