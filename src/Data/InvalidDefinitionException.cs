/*
 * Signals an invalid definition, optionally carrying the name of the parameter at fault.
 */
using System;

namespace Dormedor.Extensions.Data
{
    /// <summary>
    /// Exception thrown when a definition passed to the service is invalid (for example a collection is missing a 'values' parameter etc.)
    /// </summary>
    public class InvalidDefinitionException : ArgumentException
    {
        /// <summary>
        /// Only the two-argument constructor sets this, so it is null otherwise. The service uses
        /// it to name the duplicate field in its reply.
        /// </summary>
        public string Parameter { get; private set; }

        public InvalidDefinitionException(string reason)
            : base(reason)
        { }

        public InvalidDefinitionException(string reason, string par)
            : base(reason, par) 
        {
            this.Parameter = par;
        }
    }
}
