using System;


namespace CalvaTia.Library.Tasks
{
    using MelmeTor.Model;
    using static MelmeTor.Threading.Tasks;
    using CalvaTia.PptApi.Extensions;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Stellt einen Task dar, der ein Shape in PowerPoint einfügt.
    /// </summary>
    public class TasksInsertShape : Base
    {
        #region fields

        private PPT.Shape _srcShape;

        private CalvaTia.Library.Index.LayoutHints _layoutHints;

        private Action<PPT.ShapeRange> _onFinished;

        private DocObj<PPT.ShapeRange> _dstShape;

        private PPT.Shapes _dstShapes;

        private PPT.Presentation _dstPresentation;

        private PPT.DocumentWindow _dstWindow;

        private CalvaTia.PptApi.PptApi _pptApi;

        #endregion

        #region ctors

        /// <summary>
        /// WorkaroundCTor.
        /// </summary>
        public TasksInsertShape()
        {
        }

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="TasksInsertShape"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        /// <param name="shape">
        /// Das einzufügende Shape.
        /// </param>
        /// <param name="layoutHints">
        /// Ein Wert, der angibt, wie das Shape eingefügt werden soll.
        /// </param>
        /// <param name="onFinished">
        /// Ein Eventhandler, der bei Abschluss ausgeführt werden soll.
        /// </param>
        public TasksInsertShape(Container container, PPT.Shape shape, CalvaTia.Library.Index.LayoutHints layoutHints, Action<PPT.ShapeRange> onFinished)
            : base(container)
        {
            SrcShape = shape;
            LayoutHints = layoutHints;
            OnFinished = onFinished;
            // An empty holder filled by the copy step and read by the layout and finish steps.
            DstShape = new DocObj<PPT.ShapeRange>(Container);

            // Target presentation, window and slide are taken from the active window at
            // construction time, not when the tasks run.
            var mgr = Container.ComponentByType<CalvaTia.WindowManagement.WindowManagement>();
            var ctx = mgr.ActiveWindowContext;

            DstPresentation = ctx.Presentation;
            DstWindow = ctx.Window;
            DstShapes = DstWindow.SelectedSlideShapes();

            // Resolved last here, so PptApi is only available after construction; it is first
            // needed in CreateTasks.
            Container.ResolveDependencies(this);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gibt das einzufügende Shape an.
        /// </summary>
        public PPT.Shape SrcShape
        {
            get { return _srcShape; }
            set { _srcShape = value; }
        }

        /// <summary>
        /// Gibt das Format an, in dem das einzufügende Shape layoutet werden soll.
        /// </summary>
        public CalvaTia.Library.Index.LayoutHints LayoutHints
        {
            get { return _layoutHints; }
            set { _layoutHints = value; }
        }

        /// <summary>
        /// Gibt die Methode an, die am Ende des Einfügens aufgerufen wird.
        /// </summary>
        public Action<PPT.ShapeRange> OnFinished
        {
            get { return _onFinished; }
            set { _onFinished = value; }
        }

        /// <summary>
        /// Gibt das Ziel-Shape an.
        /// </summary>
        public DocObj<PPT.ShapeRange> DstShape
        {
            get { return _dstShape; }
            set { _dstShape = value; }
        }

        /// <summary>
        /// Gibt die Shapes in der Ziel-Folie an.
        /// </summary>
        public PPT.Shapes DstShapes
        {
            get { return _dstShapes; }
            set { _dstShapes = value; }
        }

        /// <summary>
        /// Gibt die Zielpräsentation an.
        /// </summary>
        public PPT.Presentation DstPresentation
        {
            get { return _dstPresentation; }
            set { _dstPresentation = value; }
        }

        /// <summary>
        /// Gibt das Ziel-Fenster an.
        /// </summary>
        public PPT.DocumentWindow DstWindow
        {
            get { return _dstWindow; }
            set { _dstWindow = value; }
        }

        /// <summary>
        /// Gibt den PowerPoint Wrapper an.
        /// </summary>
        [Inject]
        public CalvaTia.PptApi.PptApi PptApi
        {
            get { return _pptApi; }
            set { _pptApi = value; }
        }

        #endregion

        #region methods

        /// <summary>
        /// Erstellt eine node mit allen nötigen Tasks um dieses shape einzufügen.
        /// </summary>
        /// <returns>
        /// Die komplett mit Abhängigkeiten konfigurierte Node.
        /// </returns>
        public virtual MelmeTor.Threading.Tasks.TaskBase CreateTasks()
        {
            // Runs in sequence: copy into the target slide, lay out, report the shape to
            // OnFinished, then empty the clipboard that the copy used, and collect garbage.
            return new MelmeTor.Threading.Tasks.Node(Container, 
                                                        new Common.Tasks.TaskCopyPaste(Container, SrcShape, DstShape, DstShapes), 
                                                        new Tasks.TaskLayout(Container, DstPresentation, DstShape, DstShapes, LayoutHints), 
                                                        new Common.Tasks.TaskFinish(Container, DstWindow, PptApi.PPTVersion, DstShape, OnFinished), 
                                                        new ClearClipboard(Container), 
                                                        new MelmeTor.Threading.Tasks.GC(Container));
        }

        #endregion
    }
}
