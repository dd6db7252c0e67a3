using System.Runtime.Serialization;

namespace Dormedor.Extensions.Response
{
    /// <summary>
    /// ServiceResponse :  Base Class for METHODCALL Service Responses. 
    /// </summary>
    [DataContract()]
    public class ServiceResponse
    {
        /// <summary>
        /// True when the call completed as intended.
        /// </summary>
        [DataMember()]
        public bool Success { get; set; }

        [DataMember()]
        public string Message { get; set; }

        /// <summary>
        /// Set separately from Success, so a response can carry a message without being an error.
        /// </summary>
        [DataMember()]
        public bool IsError { get; set; }
    }
}
