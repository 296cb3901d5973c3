/*
 * Helpers that serialize an object to XML text using its runtime type, and compress a byte array
 * with GZip.
 */
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;

namespace Ixririo.NoteFirst.Tool
{
    public class Serializable
    {
        public static string XmlSerializable(object obj)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                return writer.ToString();
            }
        }
    }

    public class DataCompress
    {
        public static byte[] GzipCompress(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(stream, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                // ToArray runs after the GZipStream is disposed, because disposing writes the
                // final compressed block and footer. Reading the stream earlier would return
                // incomplete data.
                return stream.ToArray();
            }
        }
    }
}
