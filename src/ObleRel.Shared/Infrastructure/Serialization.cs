/*
 * Stores objects as XmlSerializer output inside a GZip stream, so the files are compressed and can
 * be read back only through Deserialize with the same type.
 */
using System.IO;
using System.Xml.Serialization;
using System.IO.Compression;

namespace ObleRel.Shared.Infrastructure
{
    public class Serialization
    {
        public static void Serialize<T>(string path, T obj)
        {
            // File.Create truncates any existing file; disposing the GZipStream also closes the
            // file stream and writes the gzip trailer.
            using (var compressionStream = new GZipStream(File.Create(path), CompressionMode.Compress))
            {
                XmlSerializer serialize = new XmlSerializer(typeof(T));
                serialize.Serialize(compressionStream, obj);
            }
        }

        public static T Deserialize<T>(string path)
        {
            using (var compressionStream = new GZipStream(File.OpenRead(path), CompressionMode.Decompress))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                return (T)xmlSerializer.Deserialize(compressionStream);
            }
        }
    }
}
