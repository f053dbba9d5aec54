using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Moteur.Helpers {
    public static class XMLHelper {
        public static string GetXMLAsString(XmlDocument myxml) {
            // The XmlWriter is flushed so its output is in the StringWriter before the text is read.
            using(var stringWriter = new StringWriter())
            using(var xmlText = XmlWriter.Create(stringWriter)) {
                myxml.WriteTo(xmlText);
                xmlText.Flush();
                // StringWriter reports UTF-16, so the XML declaration written here names that
                // encoding.
                return stringWriter.ToString();
            }
        }

        /// <summary>
        /// Deserialize le xml en une classe du type passé en param
        /// </summary>
        public static T DeserializeXML<T>(string xmlString) {
            T returnObject;
            // A new serializer is built on every call.
            var xmlSerializer = new XmlSerializer(typeof(T));
            using(var reader = new StringReader(xmlString))
            {
                returnObject = (T)xmlSerializer.Deserialize(reader);
            }
            return returnObject;
        }   
        /// <summary>
        /// Serialize une classe du type passé en param en xml 
        /// </summary>
        public static string SerializeXML<T>(T oObject) {
            string returnObject;
            var xmlSerializer = new XmlSerializer(typeof(T));
            using(var writer = new StringWriter())
            {
                xmlSerializer.Serialize(writer, oObject);
                returnObject = writer.ToString();
            }
            return returnObject;
        }
    }
}
