// Stand-in for the host (PowerPoint), not the real interop: the files the stand-in writes or reads for a
// job. Nothing is rendered: exported images are blank PNGs and exported PDFs have blank pages, of the
// requested sizes. The size of an inserted picture is read from its PNG, GIF, BMP or JPEG header.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class HostFiles
    {
        /// <summary>Root element of a presentation saved by the stand-in.</summary>
        internal const string Root = "StandInPresentation";

        internal static int Pixels(float points)
        {
            return Math.Max(1, (int)Math.Round(points * 96 / 72));
        }

        internal static void WriteBlankPng(string path, int width, int height)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            using (var file = new FileStream(path, FileMode.Create))
            {
                file.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                var header = new MemoryStream();
                WriteInt(header, width);
                WriteInt(header, height);
                header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
                Chunk(file, "IHDR", header.ToArray());
                var raw = new byte[(width * 4 + 1) * height];
                var data = new MemoryStream();
                data.WriteByte(0x78);
                data.WriteByte(0x9C);
                using (var deflate = new DeflateStream(data, CompressionMode.Compress, true))
                    deflate.Write(raw, 0, raw.Length);
                WriteInt(data, (int)Adler32(raw));
                Chunk(file, "IDAT", data.ToArray());
                Chunk(file, "IEND", new byte[0]);
            }
        }

        private static void Chunk(Stream stream, string type, byte[] data)
        {
            WriteInt(stream, data.Length);
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            stream.Write(body, 0, body.Length);
            WriteInt(stream, (int)Crc32(body));
        }

        private static void WriteInt(Stream stream, int value)
        {
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
        }

        private static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        private static uint Adler32(byte[] bytes)
        {
            uint a = 1, b = 0;
            foreach (byte x in bytes) { a = (a + x) % 65521; b = (b + a) % 65521; }
            return (b << 16) | a;
        }

        internal static void WriteBlankPdf(string path, int pages, float width, float height)
        {
            var text = new StringBuilder("%PDF-1.4\n");
            var offsets = new System.Collections.Generic.List<int>();
            Action<string> obj = body => { offsets.Add(text.Length); text.Append(offsets.Count + " 0 obj\n" + body + "\nendobj\n"); };
            string kids = string.Join(" ", Enumerable.Range(0, pages).Select(i => (3 + i) + " 0 R"));
            obj("<< /Type /Catalog /Pages 2 0 R >>");
            obj(string.Format(System.Globalization.CultureInfo.InvariantCulture, "<< /Type /Pages /Kids [{0}] /Count {1} >>", kids, pages));
            for (int i = 0; i < pages; i++)
                obj(string.Format(System.Globalization.CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] >>", width, height));
            int xref = text.Length;
            text.Append("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets) text.Append(offset.ToString("D10") + " 00000 n \n");
            text.Append("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            File.WriteAllText(path, text.ToString(), Encoding.ASCII);
        }

        /// <summary>Width and height in points (at 96 pixels per inch).</summary>
        internal static float[] ImageSize(string path)
        {
            byte[] b = File.ReadAllBytes(path);
            int w = 0, h = 0;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P')
            {
                w = Big(b, 16); h = Big(b, 20);
            }
            else if (b.Length > 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
            {
                w = b[6] | b[7] << 8; h = b[8] | b[9] << 8;
            }
            else if (b.Length > 26 && b[0] == 'B' && b[1] == 'M')
            {
                w = BitConverter.ToInt32(b, 18); h = Math.Abs(BitConverter.ToInt32(b, 22));
            }
            else if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                for (int i = 2; i + 9 < b.Length;)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    byte marker = b[i + 1];
                    int length = b[i + 2] << 8 | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = b[i + 5] << 8 | b[i + 6]; w = b[i + 7] << 8 | b[i + 8];
                        break;
                    }
                    i += 2 + length;
                }
            }
            // Any other format, such as EMF, WMF or TIFF, ends here with an error, though
            // PowerPoint inserts such pictures. So does a header whose width or height reads as
            // zero.
            if (w <= 0 || h <= 0) throw HostObject.Error("The picture " + path + " cannot be read.");
            return new[] { w * 72f / 96f, h * 72f / 96f };
        }

        private static int Big(byte[] b, int i)
        {
            return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        }
    }
}
