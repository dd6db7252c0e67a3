/*
 * Drives ExtensionsManagerService and the persistence factory through storing definitions, reading
 * and merging user values, and saving admin-only values. Outside a web host, service calls that
 * need the current user are expected to fail with the user-lookup message. Each such test checks
 * that error first and then repeats the steps directly on the persister and retriever with the
 * fixed Editor and Admin users. Files are checked under the data root. Each user's values go to
 * news_<id>_values.xml and admin-only values go to news_admin_values.xml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using Dormedor.Extensions.Data;
using Dormedor.Extensions.Persistence;
using Dormedor.Extensions.Services;
using Xunit;

namespace Dormedor.Extensions.Tests
{
    public class ServiceTests : DataRootTest
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own service after the
        /// base constructor has cleared the data root.
        /// </summary>
        private readonly ExtensionsManagerService m_Service = new ExtensionsManagerService();

        private static PersistenceFactory Persistence { get { return PersistenceFactory.Instance; } }

        /// <summary>
        /// Builds a fresh array on every call, so a test that changes a field, such as setting a
        /// default, does not affect other tests. The array holds a number field visible to everyone
        /// and an admin-only option field with two options, help text and the default "red".
        /// </summary>
        private static ExtensionConfigurationField[] NewsFields()
        {
            var color = new ExtensionConfigurationField { Name = "Color", Type = ConfigurationFieldType.OPTION, AdminOnly = true, HelpText = "Pick one", DefaultValue = "red" };
            color.Options.Add(new KeyValuePair<string, string>("red", "#f00"));
            color.Options.Add(new KeyValuePair<string, string>("blue", "#00f"));
            return new[] { new ExtensionConfigurationField { Name = "Item count", Type = ConfigurationFieldType.NUMBER }, color };
        }

        [Fact]
        public void StoreExtensionDefinitionStoresFieldsThatAdminsSeeInFull()
        {
            var response = m_Service.StoreExtensionDefinition("news", "News settings", "News", NewsFields());

            Assert.True(response.Success);
            Assert.Equal("Extension stored successfully", response.Message);
            ExtensionConfiguration forAdmin = Persistence.Retriever.RetrieveExtensionDefinition("news", Admin);
            Assert.True(forAdmin.Exists);
            Assert.Equal("News", forAdmin.Title);
            // Fields come back in the order they were stored, and option pairs keep both their
            // keys, values and order through a store and load.
            Assert.Equal(new[] { "Item count", "Color" }, forAdmin.Fields.Select(f => f.Name));
            ExtensionConfigurationField color = forAdmin.GetField("Color");
            Assert.Equal(new[] { "red:#f00", "blue:#00f" }, color.Options.Select(o => o.Key + ":" + o.Value));
            Assert.Equal("red", color.DefaultValue);
            Assert.Equal("Pick one", color.HelpText);
            // The editor sees only Item count because Color is admin-only; the admin sees both
            // fields.
            Assert.Equal(new[] { "Item count" }, Persistence.Retriever.RetrieveExtensionDefinition("news", Editor).Fields.Select(f => f.Name));
        }

        [Fact]
        public void StoreExtensionDefinitionRefusesDuplicateFieldNames()
        {
            var fields = new[] { new ExtensionConfigurationField { Name = "Title" }, new ExtensionConfigurationField { Name = "Title" } };

            // AreValidFields throws with the repeated name as Parameter, and it also throws for a
            // null array.
            var ex = Assert.Throws<InvalidDefinitionException>(() => DataValidator.AreValidFields(fields));
            Assert.Equal("Title", ex.Parameter);
            Assert.Throws<InvalidDefinitionException>(() => DataValidator.AreValidFields(null));

            // The service turns that exception into a failed response that quotes the name, and
            // nothing is written, so no dup folder appears.
            var response = m_Service.StoreExtensionDefinition("dup", "", "", fields);
            Assert.False(response.Success);
            Assert.Equal("Found duplicate field name: 'Title'", response.Message);
            Assert.False(Directory.Exists(Path.Combine(DataRoot, "dup")));
        }

        [Fact]
        public void StoreExtensionDefinitionRefusesANameOutsideTheDataRoot()
        {
            // The data root is the relative "TestData", so "TestData/../outside_root" resolves to
            // outside_root in the working directory, which Dispose never clears; any leftover from
            // an earlier run is removed first.
            if (Directory.Exists("outside_root")) Directory.Delete("outside_root", true);
            var response = m_Service.StoreExtensionDefinition("../outside_root", "", "", NewsFields());

            Assert.False(response.Success);
            // The name is refused with only the generic message, and no folder is created outside
            // the data root.
            Assert.Equal("Unexpected Error Occurred!", response.Message);
            Assert.False(Directory.Exists("outside_root"));
        }

        [Fact]
        public void GetExtensionFillsDefaultsIntoTheStoredValues()
        {
            var response = m_Service.GetExtension("news");
            Assert.True(response.IsError);
            Assert.Equal("Failed to retrieve user information from Tridion", response.Message);

            // Past the user lookup, as GetExtension runs it for an administrator.
            var fields = NewsFields();
            fields[0].DefaultValue = "10";
            Persistence.Persister.PersistExtensionDefinition("news", "", "", fields);
            Persistence.Persister.PersistUserSettings("news", Admin, new[] { Value("Item count", false, "3") });
            ExtensionConfiguration definition = Persistence.Retriever.RetrieveExtensionDefinition("news", Admin);
            ExtensionConfigurationValues values = Persistence.Retriever.RetrieveUserValues("news", Admin);

            // AddDefaultValues fills the values in place. Item count keeps its stored 3 over its
            // default 10, while Color, which was never saved, gets its default red added among the
            // admin fields because the field is admin-only.
            DataUtilities.AddDefaultValues(definition, values);

            Assert.Equal(new[] { "3" }, values.Fields.Single(v => v.Name == "Item count").Values);
            Assert.Equal(new[] { "red" }, values.AdminFields.Single(v => v.Name == "Color").Values);
        }

        [Fact]
        public void GetExtensionValuesMergesTheAdminFileOverTheUserFile()
        {
            var response = m_Service.GetExtensionValues("news");
            Assert.True(response.IsError);
            Assert.Equal("Failed to retrieve user information from Tridion", response.Message);

            Persistence.Persister.PersistUserSettings("news", Editor, new[] { Value("Color", false, "green"), Value("Size", false, "big") });
            Persistence.Persister.PersistUserSettings("news", Admin, new[] { Value("Color", true, "red") });

            // The editor's own file sets Color to green, but the admin file's red replaces it. The
            // editor's Fields keep only Size, and Color appears among AdminFields.
            ExtensionConfigurationValues values = Persistence.Retriever.RetrieveUserValues("news", Editor);
            Assert.True(values.Exists);
            Assert.Equal(new[] { "Size" }, values.Fields.Select(v => v.Name));
            Assert.Equal(new[] { "red" }, values.AdminFields.Single(v => v.Name == "Color").Values);

            // A user with no file of their own (id 13) still gets Exists true, with only the admin
            // values.
            ExtensionConfigurationValues onlyAdmin = Persistence.Retriever.RetrieveUserValues("news", new User { Id = "tcm:0-13-65552", Name = "other" });
            Assert.True(onlyAdmin.Exists);
            Assert.Empty(onlyAdmin.Fields);
            Assert.Equal("Color", onlyAdmin.AdminFields.Single().Name);

            // With the request cache on, in an application domain set up as a web host's (Mono's cache reads the web
            // configuration): once the admin file drops its Color override, the cached user file still gives the editor's Color.
            AppDomain web = AppDomain.CreateDomain("web", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // These entries give the new domain the application path and virtual root a web
                // host would set; the domain copies this one's setup, so it reads the same
                // configuration.
                web.SetData(".appPath", Path.GetFullPath(".") + "/");
                web.SetData(".appVPath", "/");
                // DoCallBack runs the static method inside that domain, and its result returns
                // only through the "fields" data slot. "Color,Size" means the editor's cached file
                // still supplies Color once the admin override is gone.
                web.DoCallBack(RetrieveUserValuesAfterTheAdminFileChanges);
                Assert.Equal("Color,Size", web.GetData("fields"));
            }
            finally { AppDomain.Unload(web); }
        }

        /// <summary>
        /// Runs inside the web domain. It sets a current HttpContext so that reads go through the
        /// request cache and reads once. It then rewrites the admin file with only Width and polls
        /// up to 100 times, 100 ms apart (about 10 s at most), until Color leaves AdminFields.
        /// </summary>
        private static void RetrieveUserValuesAfterTheAdminFileChanges()
        {
            Assert.True(Directory.Exists(DataRoot)); // reads the settings before the web context takes the config system over
            // The request has an empty file name and query and a loopback URL, and the response
            // writes to a sink that discards output.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            ExtensionConfigurationValues values = Persistence.Retriever.RetrieveUserValues("news", Editor);
            // Saving Width as the admin's only admin-only value replaces the admin file, which
            // drops its Color.
            Persistence.Persister.PersistUserSettings("news", Admin, new[] { Value("Width", true, "1") });
            // Until the admin file's change has evicted its cache entry.
            for (int i = 0; i < 100 && values.AdminFields.Any(v => v.Name == "Color"); i++, Thread.Sleep(100))
                values = Persistence.Retriever.RetrieveUserValues("news", Editor);
            // Only this string crosses back to the calling domain, under the key that the test
            // reads.
            AppDomain.CurrentDomain.SetData("fields", string.Join(",", values.Fields.Select(v => v.Name)));
        }

        [Fact]
        public void SaveUserValuesWritesAdminOnlyValuesToTheAdminFile()
        {
            // With no user available, both extensions are counted as failed, and the response
            // carries the lookup error.
            var extensions = new[] { new ExtensionConfigurationValues { Name = "news" }, new ExtensionConfigurationValues { Name = "blog" } };
            var response = m_Service.SaveUserValues(extensions);
            Assert.False(response.Success);
            Assert.Equal(2, response.NumberOfFailed);
            Assert.Equal("Failed to retrieve user information from Tridion", response.Message);

            string adminFile = Path.Combine(DataRoot, "news", "news_admin_values.xml");
            var values = new[] { Value("Size", false, "big"), Value("Color", true, "red") };
            // For a non-admin, admin-only values are not written: Color is in neither the editor's
            // file nor an admin file.
            Persistence.Persister.PersistUserSettings("news", Editor, values);
            string editorFile = File.ReadAllText(Path.Combine(DataRoot, "news", "news_12_values.xml"));
            Assert.Contains("Size", editorFile);
            Assert.DoesNotContain("Color", editorFile);
            Assert.False(File.Exists(adminFile));

            // An admin saving only ordinary values writes their own file (id 11) and still no
            // admin file.
            Persistence.Persister.PersistUserSettings("news", Admin, new[] { Value("Size", false, "small") });
            Assert.True(File.Exists(Path.Combine(DataRoot, "news", "news_11_values.xml")));
            Assert.False(File.Exists(adminFile));

            // Saving the mixed set as admin splits it: Color goes to the admin file and Size to
            // the admin's own file.
            Persistence.Persister.PersistUserSettings("news", Admin, values);
            string admin = File.ReadAllText(adminFile);
            Assert.Contains("Color", admin);
            Assert.DoesNotContain("Size", admin);
            Assert.DoesNotContain("Color", File.ReadAllText(Path.Combine(DataRoot, "news", "news_11_values.xml")));

            // An empty extension name is rejected with ArgumentNullException.
            Assert.Throws<System.ArgumentNullException>(() => Persistence.Persister.PersistUserSettings("", Editor, values));
        }

        [Fact]
        public void TestAnswersSuccess()
        {
            // Test needs no current user, so it succeeds outside a web host.
            var response = m_Service.Test();

            Assert.True(response.Success);
            Assert.Equal("This is a test method!", response.Message);
        }
    }
}
