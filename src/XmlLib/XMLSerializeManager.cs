// XmlLib: written from what SBCommonLib calls of it.
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace XmlLib
{
    public static class XMLSerializeManager
    {
        /// <summary>
        /// The object as XML text in UTF-8, starting with the 3-byte byte order mark.
        /// </summary>
        public static byte[] SerializeObject<T>(T obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(true)))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, obj);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Null when the text is not an XML form of T. A leading byte order mark is skipped.
        /// </summary>
        public static T DeserializeObject<T>(string xml)
        {
            try
            {
                using (StringReader reader = new StringReader(xml.TrimStart('\uFEFF')))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch
            {
                return default(T);
            }
        }
    }
}
