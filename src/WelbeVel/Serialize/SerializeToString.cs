/*
 * Writes an object to XML text with an XmlSerializer built for its type, and reads such text back
 * as T.
 */
using System.IO;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
    /// <summary>
    /// XML round trip for saved lists and stats. Empty or unreadable text gives default (null).
    /// </summary>
    public static class SerializeToString
    {
        public static string XmlSerializeToString(object obj)
        {
            // Uses the runtime type, so a subclass is written as itself; a null obj throws here.
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static T XmlDeserializeFromString<T>(string text)
        {
            if (string.IsNullOrEmpty(text)) return default(T);
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (StringReader reader = new StringReader(text))
                {
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch (System.InvalidOperationException)
            {
                // XmlSerializer reports malformed XML as InvalidOperationException, which ends up
                // as default(T); other exception types still propagate.
                return default(T);
            }
        }
    }
}
