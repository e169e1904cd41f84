/*
 * Fetches data over HTTP as bytes, UTF-8 text or a file, using a fresh WebClient for each call,
 * and posts JSON bodies built by its own writer. HttpPostJson serialises the body through ToJson.
 * ToJson walks the value recursively through WriteJson and quotes all text through WriteString. No
 * client or state is shared between calls; each request opens and disposes its own client.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace MelmeTor.Web
{
    /// <summary>
    /// Downloads and HTTP posts over WebClient. Every address comes from the caller.
    /// </summary>
    public class WebManager
    {
        public WebManager()
        {
        }

        /// <summary>
        /// The whole response is read into memory before the stream is built. The caller gets a
        /// stream at position 0 that outlives the disposed client.
        /// </summary>
        public MemoryStream DownloadStream(string uri)
        {
            using (var client = new WebClient())
            {
                return new MemoryStream(client.DownloadData(uri));
            }
        }

        public string DownloadUtf8(string uri)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(uri);
            }
        }

        /// <summary>
        /// Downloads to file; an existing file is replaced only with overwrite, otherwise an
        /// IOException is thrown.
        /// </summary>
        public void DownloadFile(string uri, string file, bool overwrite)
        {
            // The check runs before any request, so a refused download sends nothing. With
            // overwrite set, WebClient replaces the existing file.
            if (File.Exists(file) && !overwrite)
                throw new IOException("File already exists: " + file);
            using (var client = new WebClient())
            {
                client.DownloadFile(uri, file);
            }
        }

        /// <summary>
        /// Posts body as JSON and returns the response text. A non-empty authorization is sent as
        /// the Authorization header as it is given (scheme and encoded credentials).
        /// </summary>
        public string HttpPostJson(string uri, string authorization, string password, object body)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                if (!string.IsNullOrEmpty(authorization))
                    client.Headers[HttpRequestHeader.Authorization] = authorization;
                // UploadString encodes the JSON with the client's UTF-8 Encoding and returns the
                // response body as text. An HTTP error status throws a WebException.
                return client.UploadString(uri, "POST", ToJson(body));
            }
        }

        /// <summary>
        /// JSON text of null, strings, booleans, numbers, dates (ISO 8601), dictionaries and
        /// sequences; any other value is written as its ToString text.
        /// </summary>
        public static string ToJson(object value)
        {
            var builder = new StringBuilder();
            WriteJson(builder, value);
            return builder.ToString();
        }

        /// <summary>
        /// The order of the tests matters. bool, DateTime, string and char are all IConvertible,
        /// and string is also IEnumerable. Testing them later would write true as True, a date as
        /// unquoted text and a string as an array of characters. IDictionary comes before
        /// IEnumerable for the same reason.
        /// </summary>
        private static void WriteJson(StringBuilder builder, object value)
        {
            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is DateTime)
            {
                // The value is converted to UTC first, so the "o" pattern always ends in Z.
                // ToUniversalTime treats a DateTime of unspecified kind as local time.
                WriteString(builder, ((DateTime)value).ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            }
            else if (value is Enum || value is string || value is char)
            {
                WriteString(builder, value.ToString());
            }
            else if (value is IConvertible)
            {
                // Numbers use the invariant culture, so 1.5 is written 1.5 and never 1,5.
                builder.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is IDictionary)
            {
                builder.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    if (!first) builder.Append(',');
                    first = false;
                    // Keys always become quoted strings, even numeric ones, so key 3 is written
                    // "3".
                    WriteString(builder, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    builder.Append(':');
                    WriteJson(builder, entry.Value);
                }
                builder.Append('}');
            }
            else if (value is IEnumerable)
            {
                builder.Append('[');
                bool first = true;
                foreach (var item in (IEnumerable)value)
                {
                    if (!first) builder.Append(',');
                    first = false;
                    WriteJson(builder, item);
                }
                builder.Append(']');
            }
            else
            {
                WriteString(builder, value.ToString());
            }
        }

        private static void WriteString(StringBuilder builder, string text)
        {
            builder.Append('"');
            foreach (var c in text)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ') builder.AppendFormat(CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
                        else builder.Append(c);
                        break;
                }
            }
            builder.Append('"');
        }
    }
}
