namespace Dormedor.Extensions
{
    public static class Constants
    {
        /// <summary>
        /// Namespace of the data contract serialization in CommonUtilities.
        /// </summary>
        public const string DATA_NAMESPACE = "http://www.tridion.com/dormedor/data";
        /// <summary>
        /// Extension Name
        /// </summary>
        public const string STORE_DEF_PATTERN = "{0}_definition.xml";
        /// <summary>
        /// Extension Name, user ID
        /// </summary>
        public const string STORE_USER_VALUE_PATTERN = "{0}_{1}_values.xml";
        /// <summary>
        /// Extension Name
        /// </summary>
        public const string STORE_ADMIN_VALUE_PATTERN = "{0}_admin_values.xml";
        /// <summary>
        /// Extension name
        /// </summary>
        public const string STORE_DEF_PATTERN_FOLDER = "{0}\\{0}_definition.xml";
        /// <summary>
        /// Name of the Core Service endpoint configuration.
        /// </summary>
        public const string CORE_SERVICE_ENDPOINT = "TcmBinaryEndpoint";
        /// <summary>
        /// The {0} placeholder takes a per-user key.
        /// </summary>
        public const string CACHED_USER_KEY = "session_user_info_{0}";
    }
}
