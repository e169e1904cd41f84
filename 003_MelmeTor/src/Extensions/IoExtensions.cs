using System.Collections.Generic;
using System.IO;

namespace MelmeTor.Extensions
{
    public static class IoExtensions
    {
        /// <summary>
        /// Writes the number of entries, then each key and value; ReadDictStrStr reads the same
        /// layout back. A null key or value throws, as BinaryWriter takes no null string.
        /// </summary>
        public static void Write(this BinaryWriter writer, IDictionary<string, string> dictionary)
        {
            writer.Write(dictionary.Count);
            foreach (KeyValuePair<string, string> entry in dictionary)
            {
                writer.Write(entry.Key);
                writer.Write(entry.Value);
            }
        }

        public static IDictionary<string, string> ReadDictStrStr(this BinaryReader reader)
        {
            int count = reader.ReadInt32();
            if (count < 0)
            {
                throw new InvalidDataException("Negative dictionary size: " + count);
            }
            var result = new Dictionary<string, string>();
            for (int i = 0; i < count; i++)
            {
                string key = reader.ReadString();
                result[key] = reader.ReadString();
            }
            return result;
        }
    }
}
