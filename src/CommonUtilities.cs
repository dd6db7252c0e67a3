using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Dormedor.Extensions
{
    /// <summary>
    /// Class that contains a few common utilities used in some environments
    /// of the extensions manager
    /// </summary>
    public static class CommonUtilities
    {
        /// <summary>
        /// Converts instance of a specific type into a Json string representation.
        /// Written using the JSON contract serializer (DataContractJsonSerializer).
        /// </summary>
        /// <typeparam name="T">Generic type of object for which Json is to be created</typeparam>
        /// <param name="source">instance of T for which Json is to be created</param>
        /// <returns>Json string representation of passed in instance of T</returns>
        public static string ConvertToJson<T>(T source)
        {
            // The serializer uses the declared type T, not the runtime type, so data members that
            // exist only on a subclass are not written.
            DataContractJsonSerializer dcjs = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream ms = new MemoryStream())
            {
                dcjs.WriteObject(ms, source);
                // The stream bytes are UTF-8 JSON and are decoded as UTF-8.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
        /// <summary>
        /// Transforms the singr instance of type T to an Xml representation, as a memory stream.
        /// Uses the XmlSerializer to Serialize the source instance.
        /// The returned stream has a Position set to 0.
        /// </summary>
        /// <typeparam name="T">Generic type of the instance</typeparam>
        /// <param name="source">instance to transform</param>
        /// <returns>Xml representation of the instance, in streaming format.</returns>
        public static MemoryStream ConvertToXmlStream<T>(T source)
        {
            // Uses the runtime type of source, so a null source throws before serialization
            // starts.
            XmlSerializer xmlSer = new XmlSerializer(source.GetType());
            MemoryStream stream = new MemoryStream();
            XmlWriterSettings xws = new XmlWriterSettings();
            xws.Encoding = Encoding.UTF8;
            xws.Indent = true;
            // Disposing the writer flushes it into the stream; the stream itself stays open and is
            // owned by the caller.
            using (XmlWriter xWriter = XmlWriter.Create(stream, xws))
            {
                xmlSer.Serialize(xWriter, source);
            }
            // Rewinds the stream so the caller can read it from the start.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Transforms the singr instance of type T to an Xml representation, as a string.
        /// Uses the XmlSerializer to Serialize the source instance.
        /// </summary>
        /// <typeparam name="T">Generic type of the instance</typeparam>
        /// <param name="source">instance to transform</param>
        /// <returns>String based Xml representation of the instance.</returns>
        public static string ConvertToXml<T>(T source)
        {
            XmlSerializer xmlSer = new XmlSerializer(source.GetType());
            StringBuilder stbXml = new StringBuilder();
            // A StringBuilder target makes the writer declare UTF-16 in the XML declaration,
            // whatever encoding the text is later sent in.
            using (XmlWriter xWriter = XmlWriter.Create(stbXml))
            {
                xmlSer.Serialize(xWriter, source);
            }
            return stbXml.ToString();
        }

        /// <summary>
        /// Serializes an instance which has datacontract and datamember attributes, if any.
        /// </summary>
        /// <param name="source">Source instance to serialize as an XPathDocument</param>
        /// <returns>XPathDocument based on the instance and Xml representation.</returns>
        public static XPathDocument SerializeDataContractAsXml(object source)
        {
            Type t = source.GetType();
            // The root element is named after the runtime type.
            DataContractSerializer dcs = new DataContractSerializer(t, t.Name, Constants.DATA_NAMESPACE);
            using (MemoryStream stream = new MemoryStream())
            {
                dcs.WriteObject(stream, source);
                // Rewinds before the XPathDocument reads the stream; the document is fully loaded
                // before the stream is disposed.
                stream.Position = 0;
                return new XPathDocument(stream);
            }
        }

        /// <summary>
        /// Serialized an instance with datacontract and datamember attributes, if any.
        /// </summary>
        /// <param name="source">Source instance to serialize</param>
        /// <returns>String serialization result of the instance</returns>
        public static string SerializeDataContractAsString(object source)
        {
            Type t = source.GetType();
            DataContractSerializer dcs = new DataContractSerializer(t, t.Name, Constants.DATA_NAMESPACE);
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xWriter = XmlWriter.Create(sb))
            {
                dcs.WriteObject(xWriter, source);
                // Flushes explicitly so the whole document is in the builder before it is read.
                xWriter.Flush();
            }
            return sb.ToString();
        }
    }
}
