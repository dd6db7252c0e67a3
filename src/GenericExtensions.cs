/*
 * Collects small string, XML and serialization helpers used across the extensions code. They cover
 * null-tolerant emptiness checks, delimiter splitting, bounded substrings, parsing of attribute
 * and element text, and XmlWriter overloads that accept any object. The serialization helpers hand
 * their work off to CommonUtilities.
 */
using System.Collections.Generic;

using System.Xml.Linq;
using System.Xml.Xsl;
using System.Xml;

namespace Dormedor.Extensions
{
    /// <summary>
    /// Various extension methods to ensure I don't have to write it again!
    /// </summary>
    public static class GenericExtensions
    {
        /// <summary>
        /// Returns true for both null and "". A null receiver does not throw, because an extension
        /// method can be called on null.
        /// </summary>
        public static bool IsEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static IEnumerable<string> CsvToList(this string str)
        {
            return CsvToList(str, ',');
        }
        /// <summary>
        /// Split tries the separators in array order at each position, so " , " and ", " absorb the
        /// spaces around a delimiter: "a , b,c" gives a, b, c. A space only before the delimiter is
        /// kept, so "a ,b" gives "a " and "b". Empty entries are dropped, so "a,,b" gives a, b. A
        /// null string throws NullReferenceException.
        /// </summary>
        public static IEnumerable<string> CsvToList(this string str, char delimiter)
        {
            string d = delimiter.ToString();
            string[] seperators = new string[]
            {
                string.Format(" {0} ", delimiter),
                string.Format("{0} ", delimiter),
                d
            };

            return str.Split(seperators, System.StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Uses double.TryParse with the current culture, so "1e3" counts as numeric, while the
        /// decimal separator depends on the locale.
        /// </summary>
        public static bool IsNumeric(this string str)
        {
            double val = 0;
            return double.TryParse(str, out val);
        }

        public static string Take(this string str, int length)
        {
            return Take(str, 0, length);
        }

        /// <summary>
        /// Clamps to the end of the string: "hello".Take(1, 10) returns "ello", and a start equal
        /// to or past the length returns "". A negative start or length still throws from
        /// Substring.
        /// </summary>
        public static string Take(this string str, int start, int length)
        {
            if (start > str.Length) return string.Empty;
            if (start + length >= str.Length) return str.Substring(start);
            return str.Substring(start, length);
        }

        public static string Formating(this string str, params object[] pars)
        {
            return string.Format(str, pars);
        }

        public static string ToJson<T>(this IEnumerable<T> coll)
        {
            return CommonUtilities.ConvertToJson(coll);
        }

        public static string ToXml<T>(this IEnumerable<T> coll)
        {
            return CommonUtilities.ConvertToXml(coll);
        }

        public static System.IO.MemoryStream ToXmlStream<T>(this IEnumerable<T> coll)
        {
            return CommonUtilities.ConvertToXmlStream(coll);
        }

        /// <summary>
        /// Converts an XAttribute to a float value
        /// </summary>
        public static float AsFloat(this XAttribute attr)
        {
            // Like the other As* helpers, this throws FormatException on text it cannot parse.
            // Float and date parsing follow the current culture.
            return float.Parse(attr.Value);
        }
        /// <summary>
        /// Converts an XAttribute to a bool value
        /// </summary>
        public static bool AsBool(this XAttribute attr)
        {
            return bool.Parse(attr.Value);
        }
        /// <summary>
        /// Converts an XAttribute to an int value
        /// </summary>
        public static int AsInt(this XAttribute attr)
        {
            return int.Parse(attr.Value);
        }

        /// <summary>
        /// Converts an XAttribute to a long value
        /// </summary>
        public static long AsLong(this XAttribute attr)
        {
            return long.Parse(attr.Value);
        }

        /// <summary>
        /// Converts an XAttribute to a date value
        /// </summary>
        public static global::System.DateTime AsDate(this XAttribute attr)
        {
            return global::System.DateTime.Parse(attr.Value);
        }

        /// <summary>
        /// Converts an XElement to a date value
        /// </summary>
        public static global::System.DateTime AsDate(this XElement elm)
        {
            return global::System.DateTime.Parse(elm.Value);
        }
        /// <summary>
        /// Converts an XElement to a float value
        /// </summary>
        public static float AsFloat(this XElement elm)
        {
            return float.Parse(elm.Value);
        }

        /// <summary>
        /// Converts an XElement to an int value
        /// </summary>
        public static int AsInt(this XElement elm)
        {
            return int.Parse(elm.Value);
        }

        /// <summary>
        /// Converts an XElement to a long value
        /// </summary>
        public static long AsLong(this XElement elm)
        {
            return long.Parse(elm.Value);
        }


        public static void AddParam(this XsltArgumentList args, string name, object parameter)
        {
            // Registers the parameter under the empty namespace URI, which is the namespace of an
            // unprefixed xsl:param.
            args.AddParam(name, string.Empty, parameter);
        }

        public static void WriteElementString(this XmlWriter writer, string localName, object value)
        {
            // A null value is written as an empty element rather than being left out.
            string str = value != null ? value.ToString() : string.Empty;
            writer.WriteElementString(localName, str);
        }

        public static void WriteAttributeString(this XmlWriter writer, string localName, object value)
        {
            // Attributes follow the same rule: null is written as an empty string.
            string str = value != null ? value.ToString() : string.Empty;
            writer.WriteAttributeString(localName, str);
        }

    }
}
