using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Apps.Log;

namespace Dorderix.Util.Model
{
    /// <summary>
    /// Binary serialization of [Serializable] object graphs.
    /// </summary>
    public static class SerializationUnit
    {
        /// <summary>
        /// Null for a null object, or when the object cannot be serialized (logged).
        /// </summary>
        public static byte[] SerializeObject(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, obj);
                    return stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Null for null or empty data.
        /// </summary>
        public static object DeserializeObject(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(data))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
