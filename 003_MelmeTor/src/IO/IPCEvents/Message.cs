/*
 * A control message that names a target and a function and carries string arguments, with a binary
 * form used to pass it through the pipe between client and server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelmeTor.Extensions;

namespace MelmeTor.IO.IPCEvents
{
    public class Message : EventArgs
    {
        #region Propeties

        public string Target { get; set; }
        public string Function { get; set; }
        public IDictionary<string, string> Arguments { get; set; }

        #endregion

        public Message(string target, string function, IDictionary<string, string> args = null)
        {
            Target = target;
            Function = function;
            // A null argument map becomes an empty one, so a message built without arguments still
            // serializes.
            Arguments = args ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// Target, Function and then the dictionary are written in that order, and FromBytes reads
        /// them back in the same order, so the two methods must change together. BinaryWriter
        /// throws on a null string, so Target and Function must be set.
        /// </summary>
        public byte[] ToBytes()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Target);
                writer.Write(Function);
                IoExtensions.Write(writer, Arguments);
                return stream.ToArray();
            }
        }

        public static Message FromBytes(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            using (var reader = new BinaryReader(stream))
            {
                string target = reader.ReadString();
                string function = reader.ReadString();
                IDictionary<string, string> arguments = IoExtensions.ReadDictStrStr(reader);
                return new Message(target, function, arguments);
            }
        }
    }
}
