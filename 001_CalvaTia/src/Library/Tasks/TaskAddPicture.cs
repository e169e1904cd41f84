namespace CalvaTia.Library.Tasks
{
    using System.IO;
    using MelmeTor;
    using MelmeTor.IO;
    using MelmeTor.Model;
    using static MelmeTor.Threading.Tasks;
    using MelmeTor.Web;
    using CalvaTia.Library.Extensions.Office;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Stellt einen Task dar, der eine Grafik lokal speichert und in Powerpoint einfügt.
    /// </summary>
    public partial class TaskAddPicture : TaskBase
    {
        #region fields

        private CalvaTia.PptApi.PptApi _pptApi;

        private string _path;

        private string _format;

        private DocObj<PPT.ShapeRange> _dstShape;

        #endregion

        #region ctors

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="TaskAddPicture"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        /// <param name="path">
        /// Der Pfad zur Bilddatei.<para/>
        /// Ist der Pfad eine URL, wird die Grafik zunächst in eine temporäre Datei heruntergeladen, deren Endung durch das Format bestimmt wird.
        /// </param>
        /// <param name="format">
        /// Das Dateiformat der Grafik als Dateiendung ohne .-punkt.
        /// </param>
        /// <param name="dstShape">
        /// Das einzufügende shape.<para/>
        /// Es muss genau ein Shape enthalten sein.
        /// </param>
        public TaskAddPicture(Container container, string path, string format, DocObj<PPT.ShapeRange> dstShape)
            : base(container)
        {
            // Assigned before dependency resolution so the injected members are set on a fully
            // initialised task.
            Path = path;
            Format = format;
            DstShape = dstShape;

            // assemble the magic ^^
            Container.ResolveDependencies(this);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gibt die Instanz von <see cref="CalvaTia.PptApi.PptApi"/> ab der die PowerPoint COM-Schnittstelle angesprochen werden kann.
        /// </summary>
        [Inject]
        public CalvaTia.PptApi.PptApi PptApi
        {
            get { return _pptApi; }
            set { _pptApi = value; }
        }

        /// <summary>
        /// Gibt den Pfad des einzufügenden Bildes an.
        /// </summary>
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        /// <summary>
        /// Gibt das Format des einzufügenden Bildes an.
        /// </summary>
        public string Format
        {
            get { return _format; }
            set { _format = value; }
        }

        /// <summary>
        /// Gibt das einzufügende Shape an.
        /// </summary>
        public DocObj<PPT.ShapeRange> DstShape
        {
            get { return _dstShape; }
            set { _dstShape = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Speichert ein Bild lokal und fügt es in das Dokument ein.
        /// </summary>
        /// <returns>
        /// Gibt immer false zurück (nicht asynchron).
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Wird geworfen, wenn die Shapes der aktiven Ansicht nicht bestimmt werden können.
        /// </exception>
        public override bool Process()
        {
            // Shapes of the slide in the active view; the boolean argument is passed through to
            // the PowerPoint wrapper unchanged.
            var shapes = PptApi.ActiveViewShapes(false);
            // Without a target shape collection there is nowhere to insert, so processing stops
            // with an InvalidOperationException.
            ThrowUtils.ThrowIfNull<System.InvalidOperationException>(shapes, "String of string passed to ActiveViewShapes");
            // Position is calculated from the current shapes before insertion; the inserted
            // picture goes wherever the download or local path leads.
            EnsureLocalCopy(Path, _ => shapes.InsertPicture(_, CalculateHorzPosition(shapes), CalculateVertPosition(shapes)));
            // Insertion is synchronous, so no further waiting is requested from the task runner.
            return false;
        }

        /// <summary>
        /// Stellt sicher, dass eine lokale Kopie des Pfades existiert und übergibt den lokalen pfad.
        /// </summary>
        /// <param name="path">
        /// Der lokale oder nicht lokale Pfad der Datei.<para/>
        /// </param>
        /// <param name="func">
        /// Die Methode, die das bild verarbeitet.
        /// </param>
        public void EnsureLocalCopy(string path, System.Action<string> func)
        {
            // Only URLs are downloaded; any other path is handed to the callback unchanged,
            // without checking that the file exists.
            if (path.IsUrl())
            {
                // A fresh GUID per call keeps concurrent inserts from sharing a file; the
                // extension comes from Format so PowerPoint recognises the picture type, e.g.
                // "tmp<guid>.PNG".
                using (var tmpFile = new TmpFileName(string.Format("tmp{0}.{1}", System.Guid.NewGuid(), Format)))
                {
                    // The download must finish before the callback, because the temporary file is
                    // disposed when the using block ends.
                    Container.Factory.Create<WebManager>().DownloadFile(path, tmpFile.File.FullName, true);
                    // The callback has to consume the file inside this block; afterwards the
                    // temporary name is released.
                    func(tmpFile.File.FullName);
                }
            }
            else
            {
                func(path);
            }
        }

        #endregion
    }
}
