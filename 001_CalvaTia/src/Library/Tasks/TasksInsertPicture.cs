namespace CalvaTia.Library.Tasks
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Math;
    using MelmeTor.Model;
    using CalvaTia.PptApi.Extensions;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Stellt einen Insert Task mit besonderem Layouting dar, je nach angegebenem <see cref="PPT.Shape"/>.
    /// </summary>
    public class TasksInsertPicture : Base
    {
        #region fields

        private CalvaTia.PptApi.PptApi _pptApi;

        private string _path;

        private string _format;

        private RectF _size;

        private Action<PPT.ShapeRange> _onFinished;

        private DocObj<PPT.ShapeRange> _dstShape;

        private PPT.Shapes _dstShapes;

        private PPT.Presentation _dstPresentation;

        private PPT.DocumentWindow _dstWindow;

        private CalvaTia.WindowManagement.WindowManagement _windowManagement;

        #endregion

        #region ctors

        /// <summary>
        /// Basic ctor.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        public TasksInsertPicture(Container container)
            : base(container)
        {
        }

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="TasksInsertPicture"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        /// <param name="path">
        /// Der Pfad zur Bilddatei.<para/>
        /// Ist der Pfad eine URL, wird die Grafik zunächst heruntergeladen.
        /// </param>
        /// <param name="format">
        /// Das Dateiformat der Grafik als Dateiendung ohne .-punkt.
        /// </param>
        /// <param name="size">
        /// Die Größe des Grafik-Objektes.<para/>
        /// Ist keine Größe angegeben, wird bei Formaten aus <see cref="ResizableFormat"/> eine Standardgröße benutzt.
        /// </param>
        /// <param name="onFinished">
        /// Ein Callback, der nach dem Einfügen mit dem eingefügten Shape ausgeführt wird.
        /// </param>
        public TasksInsertPicture(Container container, string path, string format, RectF size, System.Action<PPT.ShapeRange> onFinished)
            : base(container)
        {
            // Dependencies must be resolved first, because WindowManagement is used below to
            // determine the target window.
            Container.ResolveDependencies(this);

            Path = path;
            Format = format;
            Size = size;
            OnFinished = onFinished;
            // An empty holder that the insert task fills and the resize, layout and finish tasks
            // read afterwards.
            DstShape = new DocObj<PPT.ShapeRange>(Container);

            // The target presentation, window and slide are captured now, so later changes of the
            // active window do not redirect the insert.
            DstPresentation = WindowManagement.ActiveWindowContext.Presentation;
            DstWindow = WindowManagement.ActiveWindowContext.Window;
            DstShapes = DstWindow.SelectedSlideShapes();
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
        /// Gibt die Größe an, die diese Datei haben soll.
        /// </summary>
        public RectF Size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// Gibt den Callback an, der am Ende der Operation ausgeführt wird.
        /// </summary>
        public Action<PPT.ShapeRange> OnFinished
        {
            get { return _onFinished; }
            set { _onFinished = value; }
        }

        /// <summary>
        /// Gibt das eingefügte Shape nach der operation zurück.
        /// </summary>
        public DocObj<PPT.ShapeRange> DstShape
        {
            get { return _dstShape; }
            set { _dstShape = value; }
        }

        /// <summary>
        /// Gibt die Shapes der Zielfolie an.
        /// </summary>
        public PPT.Shapes DstShapes
        {
            get { return _dstShapes; }
            set { _dstShapes = value; }
        }

        /// <summary>
        /// Gibt die Präsentation an, in die eingefügt werden soll.
        /// </summary>
        public PPT.Presentation DstPresentation
        {
            get { return _dstPresentation; }
            set { _dstPresentation = value; }
        }

        /// <summary>
        /// Gibt das Fenster an, in die eingefügt werden soll.
        /// </summary>
        public PPT.DocumentWindow DstWindow
        {
            get { return _dstWindow; }
            set { _dstWindow = value; }
        }

        /// <summary>
        /// Gibt den service an, in dessen Kontext die Task ausgeführt werden soll.
        /// </summary>
        [Inject]
        public CalvaTia.WindowManagement.WindowManagement WindowManagement
        {
            get { return _windowManagement; }
            set { _windowManagement = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Erstellt eine node mit allen nötigen Tasks um dieses Bild einzufügen.
        /// </summary>
        /// <returns>
        /// Die komplett mit Abhängigkeiten konfigurierte Node.
        /// </returns>
        public virtual MelmeTor.Threading.Tasks.TaskBase CreateTasks()
        {
            var result = new MelmeTor.Threading.Tasks.Node(Container);
            // Order matters: the picture is inserted first, then resized, laid out and finished,
            // all sharing DstShape.
            result.AddNode(new TaskAddPicture(Container, Path, Format, DstShape));
            // Only formats listed in ResizableFormat are resized; the comparison is
            // case-sensitive, so "png" is not matched.
            if (ResizableFormat.Contains(Format))
            {
                result.AddNode(new TaskResizeShape(Container, DstShape, CalculateResizableFormatSize(Format, Size)));
            }

            result.AddNode(new Tasks.TaskLayout(Container, DstPresentation, DstShape, DstShapes, CalculateLayoutHints(Format, Size)));
            // The finish step passes the inserted shape to OnFinished once layout is done.
            result.AddNode(new Common.Tasks.TaskFinish(Container, DstWindow, PptApi.PPTVersion, DstShape, OnFinished));
            result.AddNode(new MelmeTor.Threading.Tasks.GC(Container));
            return result;
        }

        /// <summary>
        /// Berechnet die Ausgansgröße der kopierten Graphik, unter Beachtung des Eingabeformats.
        /// </summary>
        /// <param name="format">
        /// Das Format der Quelldatei.
        /// </param>
        /// <param name="size">
        /// Die Größe, die von der Anwendung angegeben wurde.
        /// </param>
        /// <returns>
        /// Die Groesse, die aufgrund des Formates an PowerPoint zu übergeben ist.
        /// </returns>
        public RectF CalculateResizableFormatSize(string format, RectF size)
        {
            // set default size, if not specified else
            RectF result = size;
            // A size given by the caller is kept; the default is only used for a resizable format
            // without a size.
            if (ResizableFormat.Contains(format) && Utils.IsNull(result))
            {
                // The default item dimensions are converted from pixels back to points, the unit
                // PowerPoint uses for shape sizes.
                var converter = Container.Factory.Create<MelmeTor.UI.Converter.PointToPixelConverter>();
                result =
                    new RectF(
                        0f,
                        0f,
                        (float)converter.ConvertBack(CalvaTia.Library.Models.ContentProvider.DefaultItemWidth, null, null, null),
                        (float)converter.ConvertBack(CalvaTia.Library.Models.ContentProvider.DefaultItemHeight, null, null, null));
            }

            return result;
        }

        /// <summary>
        /// Berechnet die Layouthints aufgrund der Übergabeparameter.
        /// </summary>
        /// <param name="format">
        /// Das Format der einzufügenden Datei.
        /// </param>
        /// <param name="rect">
        /// Die StartRechteck des Objektes, das später in PowerPoint eingefügt wird.
        /// </param>
        /// <returns>
        /// Die layouthints, die später benutzt werden.
        /// </returns>
        public CalvaTia.Library.Index.LayoutHints CalculateLayoutHints(string format, RectF rect)
        {
            // set layout hints, if not specified else
            if (ResizableFormat.Contains(format) && Utils.IsNull(rect))
            {
                // A picture that received the default size is centred; a picture with a
                // caller-given size keeps its position.
                return CalvaTia.Library.Index.LayoutHints.Center;
            }

            return CalvaTia.Library.Index.LayoutHints.None;
        }

        /// <summary>
        /// Gibt die Formate an, deren Größe nach dem Einfügen angepasst wird.
        /// </summary>
        public IEnumerable<string> ResizableFormat
        {
            // A new array is returned on each access; currently only "PNG" is resized.
            get { return new[] { "PNG" }; }
        }

        #endregion
    }
}
