/*
 * Checks how stored definitions load back. A definition file copied into another extension's
 * folder under that extension's file name is not loaded as its definition. Only option and group
 * fields keep the multiple-value flag when loaded. File ids and field ids are derived from the
 * user id and the field name.
 */
using System.IO;
using Dormedor.Extensions.Data;
using Dormedor.Extensions.Persistence;
using Xunit;

namespace Dormedor.Extensions.Tests
{
    public class LoadingTests : DataRootTest
    {
        private static IExtensionsRetriever Retriever { get { return PersistenceFactory.Instance.Retriever; } }

        [Fact]
        public void ADefinitionFileNamedForAnotherExtensionDoesNotExist()
        {
            PersistenceFactory.Instance.Persister.PersistExtensionDefinition("blog", "", "", new[] { new ExtensionConfigurationField { Name = "Size" } });
            Directory.CreateDirectory(Path.Combine(DataRoot, "news"));
            // The copied file has the file name the news folder expects but blog's content, and
            // news is still expected to load as not existing, with no fields.
            File.Copy(Path.Combine(DataRoot, "blog", "blog_definition.xml"), Path.Combine(DataRoot, "news", "news_definition.xml"));

            Assert.True(Retriever.RetrieveExtensionDefinition("blog", Editor).Exists);
            ExtensionConfiguration news = Retriever.RetrieveExtensionDefinition("news", Editor);
            Assert.False(news.Exists);
            Assert.Empty(news.Fields);
        }

        [Fact]
        public void OnlyOptionAndGroupFieldsLoadAsMultiValued()
        {
            PersistenceFactory.Instance.Persister.PersistExtensionDefinition("news", "", "", new[]
            {
                new ExtensionConfigurationField { Name = "Title", Type = ConfigurationFieldType.TEXT, MultipleValue = true },
                new ExtensionConfigurationField { Name = "Groups", Type = ConfigurationFieldType.GROUPS, MultipleValue = true }
            });

            ExtensionConfiguration news = Retriever.RetrieveExtensionDefinition("news", Editor);

            // Title was stored with MultipleValue set, so a false result here shows that the
            // loaded flag follows the field type and not what was written.
            Assert.False(news.GetField("Title").MultipleValue);
            Assert.True(news.GetField("Groups").MultipleValue);
        }

        [Fact]
        public void FileAndFieldIdsAreDerivedFromUriAndName()
        {
            Assert.Equal("12", new User { Id = "tcm:0-12-65552" }.FileNameId);
            // As asserted, "Item count-2!" loses its space, hyphen and exclamation mark and keeps
            // letters and digits, giving "Itemcount2".
            Assert.Equal("Itemcount2", new ExtensionConfigurationField { Name = "Item count-2!" }.Id);
        }
    }
}
