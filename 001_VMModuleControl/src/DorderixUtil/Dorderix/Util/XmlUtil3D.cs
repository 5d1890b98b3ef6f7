using System.IO;
using System.Xml.Serialization;

namespace DorderixUtil.Dorderix.Util
{
    public static class XmlUtil3D
    {
        /// <summary>
        /// XmlSerializer text of the object, starting with the XML declaration.
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
                return writer.ToString();
            }
        }
    }
}
