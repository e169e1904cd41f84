/*
 * Uploads a local file to an Azure block blob, either whole with one Put Blob request or in
 * pieces. In the piecewise path each Block's byte range is sent with Put Block under its id, and
 * UploadAzureBlockListTOC then commits the ids in order. Each request reads only the bytes it
 * needs into memory and sends them as one PUT.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace MelmeTor.Application.Vault
{
    /// <summary>
    /// Azure Blob storage uploads (Put Blob, Put Block, Put Block List) for BlobUploader. The uri
    /// is the blob's address with its access query, as handed to BlobUploader; a refused
    /// request throws WebException.
    /// </summary>
    public static class HttpUtils
    {
        public static void UploadAzureFile(string uri, FileInfo file)
        {
            byte[] data = ReadRange(file, 0, file.Length);
            // Put Blob requires the x-ms-blob-type header, so only this whole-file path sets it;
            // block uploads leave it out.
            Put(uri, data, "application/octet-stream", true);
        }

        public static void UploadAzureBlockOfFile(string uri, FileInfo file, Block block)
        {
            byte[] data = ReadRange(file, block.Begin, block.Length);
            // The block id is escaped for the query string, since characters such as + or / would
            // otherwise be misread in a URL.
            Put(AddQuery(uri, "comp=block&blockid=" + Uri.EscapeDataString(block.Id)), data, "application/octet-stream", false);
        }

        /// <summary>
        /// Commits the uploaded blocks, in the given order, as the blob's content.
        /// </summary>
        public static void UploadAzureBlockListTOC(string uri, IEnumerable<Block> blocks)
        {
            var list = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement("BlockList", blocks.Select(b => new XElement("Latest", b.Id))));
            // XDocument.ToString leaves out the declaration, so it is prepended; disabling
            // formatting keeps the body to the bare list.
            byte[] data = Encoding.UTF8.GetBytes(list.Declaration + list.ToString(SaveOptions.DisableFormatting));
            Put(AddQuery(uri, "comp=blocklist"), data, "application/xml", false);
        }

        private static string AddQuery(string uri, string query)
        {
            // The access query already holds a '?', so more parameters join with '&'; for example
            // 'blob?sig=x' becomes 'blob?sig=x&comp=blocklist'.
            return uri + (uri.Contains("?") ? "&" : "?") + query;
        }

        private static byte[] ReadRange(FileInfo file, long begin, long length)
        {
            var data = new byte[length];
            using (var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                stream.Seek(begin, SeekOrigin.Begin);
                int offset = 0;
                // Stream.Read may return fewer bytes than asked, so reading loops until the range
                // is full; a read of zero means the file is shorter than begin + length.
                while (offset < data.Length)
                {
                    int read = stream.Read(data, offset, data.Length - offset);
                    if (read == 0)
                    {
                        throw new EndOfStreamException(string.Format("'{0}' ended before byte {1}.", file.FullName, begin + length));
                    }
                    offset += read;
                }
            }
            return data;
        }

        private static void Put(string uri, byte[] data, string contentType, bool wholeBlob)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "PUT";
            request.ContentType = contentType;
            request.ContentLength = data.Length;
            if (wholeBlob)
            {
                request.Headers.Add("x-ms-blob-type", "BlockBlob");
            }
            using (Stream body = request.GetRequestStream())
            {
                body.Write(data, 0, data.Length);
            }
            // A status other than success throws WebException here.
            request.GetResponse().Close();
        }
    }
}
