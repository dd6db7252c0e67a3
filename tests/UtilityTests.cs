/*
 * Checks small shared helpers that do not touch the data root. It covers the configured data root
 * value and the unit suffixes that a time span setting accepts. It also covers JSON and XML
 * conversion of response objects and the string extension methods that split delimited lists and
 * take substrings.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dormedor.Extensions.Configuration;
using Dormedor.Extensions.Data;
using Dormedor.Extensions.Response;
using Xunit;

namespace Dormedor.Extensions.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void SettingsComeFromTheConfigAndTimeSpansParse()
        {
            Assert.Equal("TestData", (string)Config.Application.DataRoot);
            // The suffixes m, h, d and w stand for minutes, hours, days and weeks, so "1w" gives 7
            // days.
            Assert.Equal(TimeSpan.FromMinutes(90), new NamedTimeSpanConfigurationElement { Value = "90m" }.TimeSpanValue);
            Assert.Equal(TimeSpan.FromHours(2), new NamedTimeSpanConfigurationElement { Value = "2h" }.TimeSpanValue);
            Assert.Equal(TimeSpan.FromDays(1), new NamedTimeSpanConfigurationElement { Value = "1d" }.TimeSpanValue);
            Assert.Equal(TimeSpan.FromDays(7), new NamedTimeSpanConfigurationElement { Value = "1w" }.TimeSpanValue);
            // An unknown suffix throws while Value is being assigned, before TimeSpanValue is ever
            // read.
            Assert.Throws<ArgumentException>(() => new NamedTimeSpanConfigurationElement { Value = "3x" });
        }

        [Fact]
        public void ObjectsConvertToJsonAndXml()
        {
            var response = new ServiceResponse { Success = true, Message = "saved" };
            var status = new ExtensionSaveStatus { Name = "news", Success = true };

            // The expected JSON lists IsError, Message and Success in that order, with IsError
            // false because it was never set.
            Assert.Equal("{\"IsError\":false,\"Message\":\"saved\",\"Success\":true}", CommonUtilities.ConvertToJson(response));
            Assert.Equal("news", XDocument.Parse(CommonUtilities.ConvertToXml(status)).Root.Element("Name").Value);
            using (MemoryStream stream = CommonUtilities.ConvertToXmlStream(status))
            {
                // The stream comes back rewound to position 0, so it can be loaded without
                // seeking.
                Assert.Equal(0, stream.Position);
                Assert.Equal("ExtensionSaveStatus", XDocument.Load(stream).Root.Name.LocalName);
            }
            XElement root = XDocument.Parse(CommonUtilities.SerializeDataContractAsString(response)).Root;
            // The data-contract form puts the root in Constants.DATA_NAMESPACE, so Message is
            // matched by its local name only.
            Assert.Equal(XName.Get("ServiceResponse", Constants.DATA_NAMESPACE), root.Name);
            Assert.Equal("saved", root.Elements().Single(e => e.Name.LocalName == "Message").Value);
        }

        [Fact]
        public void StringsSplitAndCut()
        {
            // Spaces around each item are trimmed, and the separator can be chosen, as ';' shows.
            Assert.Equal(new[] { "a", "b", "c", "d" }, "a , b, c,d".CsvToList());
            Assert.Equal(new[] { "a", "b" }, "a ; b".CsvToList(';'));
            // Take(n) returns the whole string when n exceeds its length. Take(start, length)
            // returns empty when start is past the end, and "abcd".Take(1, 2) gives "bc".
            Assert.Equal("abc", "abc".Take(10));
            Assert.Equal("bc", "abcd".Take(1, 2));
            Assert.Equal(string.Empty, "abc".Take(5, 2));
        }
    }
}
