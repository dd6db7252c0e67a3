/*
 * Gives the test classes a shared base that deletes the configured data root before each test (the
 * constructor calls Dispose) and after it (xUnit disposes each test-class instance). It also
 * supplies two fixed users and a helper that builds text field values. Parallel runs are turned
 * off for the assembly because every test uses the same data root on disk.
 */
using System;
using System.IO;
using Dormedor.Extensions.Configuration;
using Dormedor.Extensions.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dormedor.Extensions.Tests
{
    /// <summary>
    /// Empties the data root of tests/App.config before and after each test.
    /// </summary>
    public abstract class DataRootTest : IDisposable
    {
        /// <summary>
        /// Editor and Admin differ in Id and IsAdmin; the service tests rely on their Ids giving
        /// the file ids 12 and 11.
        /// </summary>
        protected static readonly User Editor = new User { Id = "tcm:0-12-65552", Name = "editor" };
        protected static readonly User Admin = new User { Id = "tcm:0-11-65552", Name = "admin", IsAdmin = true };

        protected static string DataRoot { get { return Config.Application.DataRoot; } }

        protected DataRootTest()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (Directory.Exists(DataRoot)) Directory.Delete(DataRoot, true);
        }

        protected static ExtensionConfigurationFieldValue Value(string name, bool adminOnly, params string[] values)
        {
            var value = new ExtensionConfigurationFieldValue { Name = name, AdminOnly = adminOnly, Type = ConfigurationFieldType.TEXT };
            value.Values.AddRange(values);
            return value;
        }
    }
}
