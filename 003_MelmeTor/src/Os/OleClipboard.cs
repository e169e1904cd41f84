using System;
using System.Linq;
using System.Windows.Forms;

namespace MelmeTor.Os
{
    /// <summary>
    /// The clipboard's content, read when a format is first asked for and kept until Dispose, so
    /// that several checks see the same content.
    /// </summary>
    public class OleClipboard : IDisposable
    {
        private string[] formats;

        public string[] Formats
        {
            get
            {
                if (formats == null) formats = ReadFormats();
                return formats;
            }
        }

        public bool HasFormat(string format)
        {
            return Formats.Contains(format);
        }

        /// <summary>
        /// A clipboard that cannot be read (held by another program, no clipboard at all) reads as
        /// empty.
        /// </summary>
        private static string[] ReadFormats()
        {
            try
            {
                var data = Clipboard.GetDataObject();
                return data == null ? new string[0] : data.GetFormats(false);
            }
            catch (Exception)
            {
                return new string[0];
            }
        }

        public void Dispose()
        {
            formats = null;
        }
    }
}
