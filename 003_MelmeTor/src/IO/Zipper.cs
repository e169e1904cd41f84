/*
 * Packs files into an Open Packaging Convention zip through System.IO.Packaging, and unpacks them
 * from one; each file is stored as a part under /cont/. Setup creates a Zipper in a separate
 * AppDomain, hands it to the caller's callback and then unloads the domain. If a
 * FileNotFoundException escapes, the callback runs against a local Zipper instead. Extraction
 * refuses any part whose resolved path leaves the target directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Policy;
using MelmeTor.Extensions;

namespace MelmeTor.IO
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets the instance created in the other AppDomain reach
    /// callers as a proxy, so its methods run in that domain.
    /// </summary>
    public class Zipper : MarshalByRefObject
    {
        public static void Setup(Action<Zipper> callback)
        {
            // When having more assembly redirects in the entry assembly exceptions
            // are thrown when calling UnWrap method.

            try
            {
                var ads = new AppDomainSetup();
                ads.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

                var evidence = new Evidence(AppDomain.CurrentDomain.Evidence);
                evidence.AddAssemblyEvidence(new ApplicationDirectory(Assembly.GetExecutingAssembly().FullName));

                // Any inherited Zone is removed, so the only zone left is the MyComputer zone
                // added next.
                if (evidence.GetHostEnumerator().ToEnumerable().OfType<Zone>().Any())
                {
                    evidence.RemoveType(typeof(Zone));
                }
                evidence.AddHostEvidence(new Zone(SecurityZone.MyComputer));


                var domain = AppDomain.CreateDomain("ISOPackagerDomain", evidence, ads);

                var worker = (Zipper)domain.CreateInstanceAndUnwrap(typeof(Zipper).Assembly.FullName,
                                                                    typeof(Zipper).FullName);

                try
                {
                    callback(worker);
                }
                finally
                { 
                    // Unloading in finally releases the domain even when the callback throws.
                    AppDomain.Unload(domain);
                }
            }
            catch (FileNotFoundException)
            {
                callback(new Zipper());
            }
        }

        public void CompressZIP(IEnumerable<FileInfo> files, FileInfo zipFile)
        {
            // OpenOrCreate keeps the parts of an existing package, so a file whose name matches an
            // existing part makes CreatePart throw.
            using (var zip = Package.Open(zipFile.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
            {
                foreach (var file in files)
                {
                    var uri = PackUriHelper.CreatePartUri(new Uri("cont/" + file.Name, UriKind.Relative));
                    var part = zip.CreatePart(uri, string.Empty, CompressionOption.Normal);

                    // FileShare.ReadWrite lets a file that another process holds open for writing
                    // still be read.
                    using (var fileStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var outstream = part.GetStream())
                    {
                        fileStream.CopyTo(outstream);
                    }
                }
            }
        }

        public void DecompressZIP(FileInfo file, DirectoryInfo dir)
        {
            string basePath = Path.GetFullPath(dir.FullName);
            // The trailing separator stops a sibling such as C:\out2\x from passing the prefix
            // test for C:\out.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            using (var zip = Package.Open(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                foreach (var part in zip.GetParts())
                {
                    // Part names are unescaped so encoded characters such as %20 become plain
                    // file-name characters; a part URI is rooted ("/cont/name"), so the leading
                    // slash goes with the folder.
                    string targetPath = Path.GetFullPath(Path.Combine(dir.FullName, Uri.UnescapeDataString(part.Uri.ToString()).StripBegin("/cont/")));

                    // An entry that resolves above dir once unescaped, as with ..\ segments, is
                    // rejected before anything is written.
                    if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException(String.Format("Zip entry '{0}' is outside the target directory.", part.Uri));
                    }

                    // File.Create overwrites any existing file at the target path.
                    using (var input = part.GetStream(FileMode.Open, FileAccess.Read))
                    using (var output = File.Create(targetPath))
                        input.CopyTo(output);
                }
            }
        }
    }

}
