/*
 * Extension methods that round-trip an object to and from an XML string, with XmlSerializer built
 * for the static type T.
 */
using System.IO;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models.Extensions
{
    public static class Serialization
    {
        public static string Serialize<T>(this T o)
        {
            StringWriter oStrWri = new StringWriter( );

            try
            {
                XmlSerializer oXmlSeri = new XmlSerializer(typeof(T));
                oXmlSeri.Serialize(oStrWri, o );
            }
            catch (Exception ex)
            { 
                throw ex;
            }
            return oStrWri.ToString( );
        }

        /// <summary>
        /// A null, empty or whitespace string yields default(T), e.g. null for a class, instead of
        /// a parse error.
        /// </summary>
        public static T Deserialize<T>(this string oSerialized)
        {
            if (!string.IsNullOrWhiteSpace(oSerialized))
            {
                XmlSerializer oXmlSeri = new XmlSerializer(typeof(T));
                return (T)oXmlSeri.Deserialize(new StringReader(oSerialized));
            }
            return default(T);
        }
    }
}
