using System;

namespace Dormedor.Extensions.Persistence
{
    /// <summary>
    /// Exception when caller fails to invoke Initialize method on persistence part when it should have
    /// </summary>
    public class PersistencePartNotInitializedException : Exception
    {
        /// <summary>
        /// Creates a new instance of PersistencePartNotInitializedException
        /// </summary>
        /// <param name="type">Type of object that failed</param>
        public PersistencePartNotInitializedException(Type type) : base(string.Format("Persistence part of type '{0}' was not initialiazed", type.FullName)) { }
    }
}
