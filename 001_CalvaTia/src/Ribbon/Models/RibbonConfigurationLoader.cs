/*
 * Reads the user's Office ribbon customization file and keeps the SlideProof command ids found in
 * it as QATCommands. The constructor starts a FileSystemWatcher on that one file and runs the
 * first query. Each change event hands a retried re-query to the container's
 * ProcessSlicedInUiThread, and failures of that work or of the watcher are only logged through
 * OnError. The finalizer detaches and disposes the watcher.
 */
namespace CalvaTia.Ribbon.Models {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Os;
    using static MelmeTor.Threading.Tasks;

    using static Common.Constants;

    /// <summary>
    ///     리본의 Customization 파일을 읽어 슬라이드제안서 Ribbon 요소들의 ID를 저장한다.
    /// </summary>
    public class RibbonConfigurationLoader : ModelBase {
        static readonly string XML_NAMESPACE_URI_OLD = "http://schemas.microsoft.com/office/2006/01/customui";
        static readonly string XML_NAMESPACE_URI = "http://schemas.microsoft.com/office/2009/07/customui";
        static readonly string USER_APPLICATIONS_FOLDER_PATH = Path.Combine(Folders.AppDataLocal, "Microsoft/Office");
        static readonly string CUSTOMIZATION_FILE_NAME = "Custom.officeUI";

        public RibbonConfigurationLoader(Container container)
            : base(container) {
            // The folder must exist at construction, since FileSystemWatcher rejects a missing
            // directory path.
            FileWatcher = new FileSystemWatcher(USER_APPLICATIONS_FOLDER_PATH);
            FileWatcher.Filter = CUSTOMIZATION_FILE_NAME;
            FileWatcher.Changed += OnChanged;
            FileWatcher.Error += OnError;

            FileWatcher.EnableRaisingEvents = true;
            QATCommands = QuerySlideProofIds();
        }

        ~RibbonConfigurationLoader() {
            if (FileWatcher.IsNotNull()) {
                FileWatcher.EnableRaisingEvents = false;
                FileWatcher.Changed -= OnChanged;
                FileWatcher.Error -= OnError;
                FileWatcher.Dispose();
                FileWatcher = null;
            }
        }

        public void OnChanged(object sender, FileSystemEventArgs e) {
            Logger.Debug("OnChanged. FileName={0} State={1}", CUSTOMIZATION_FILE_NAME, UPDATE_COMPLETE);


            // The query is wrapped in Invoke, Retry and Node before it goes to the container. A
            // final failure is passed to OnError with a null sender.
            Node task = new Node(Container,
                                new Retry(Container, new Invoke(Container,
                                                                () => QATCommands = QuerySlideProofIds())));
            Container.ProcessSlicedInUiThread(task, ex => OnError(null, new ErrorEventArgs(ex)));
        }

        public void OnError(object sender, ErrorEventArgs e) {
            var exception = e.GetException();

            Logger.Debug("OnError. FileName={0} ({1}) reason={2} errorCode={3}",
                         CUSTOMIZATION_FILE_NAME,
                         exception.GetType().Name.Replace("Exception", String.Empty),
                         exception.Message,
                         exception.ToErrorCode());
        }

        public virtual IEnumerable<string> QuerySlideProofIds() {
            // A missing file, or a file without the expected namespace declaration, gives an empty
            // sequence.
            IEnumerable<string> ids = Enumerable.Empty<string>();

            string filePath = CustomizationFilePath();
            if (File.Exists(filePath)) {
                XElement root = XElement.Load(filePath);
                string ns = QuerySlideProofNamespace(root);
                if (!String.IsNullOrEmpty(ns)) {
                    // ToArray takes a snapshot, so the stored result does not walk the loaded XML
                    // again each time it is enumerated.
                    ids = QueryIds(root, ns).ToArray();
                }
            }

            return ids;
        }

        public virtual string CustomizationFilePath() {
            return Path.Combine(USER_APPLICATIONS_FOLDER_PATH, CUSTOMIZATION_FILE_NAME);
        }

        public string QuerySlideProofNamespace(XElement element) {
            // Only a declaration bound to the old 2006 customui URI is matched, and its prefix
            // becomes the marker. For example, xmlns:x="..." gives "x", and a default xmlns
            // declaration gives "xmlns".
            var xmlns = element.Attributes().FirstOrDefault(
                                                                a => a.IsNamespaceDeclaration && a.Value == XML_NAMESPACE_URI_OLD
                                                            );

            return xmlns?.Name?.LocalName;
        }

        public IEnumerable<string> QueryIds(XElement element, string ns) {
            string id = $"{ns}";

            // For each descendant, the first attribute whose value contains the prefix text is
            // taken, and only values that also contain SLIDEPROOF_ID are kept. The matching is
            // plain substring search, not namespace resolution.
            return element.Descendants()
                          .Where(e => e.HasAttributes
                                   && e.Attributes().Any(attribute => attribute.Value.Contains(id))
                    ).Select(e => e.Attributes().First(attribute => attribute.Value.Contains(id)).Value)
                     .Where(value => value.Contains(SLIDEPROOF_ID));
        }

        public IEnumerable<string> QATCommands { get; private set; }
        FileSystemWatcher FileWatcher { get; set; }
    }
}
