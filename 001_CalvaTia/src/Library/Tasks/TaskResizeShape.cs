namespace CalvaTia.Library.Tasks
{
    using MelmeTor;
    using MelmeTor.Math;
    using MelmeTor.Model;
    using static MelmeTor.Threading.Tasks;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Ändert die Größe des angegebenen Shapes.
    /// </summary>
    public class TaskResizeShape : TaskBase
    {
        #region fields

        private DocObj<PPT.ShapeRange> _dstShape;

        private RectF _size;

        #endregion

        #region ctors

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="TaskResizeShape"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        /// <param name="dstShape">
        /// Das Zielshape, dessen Größe geändert werden soll
        /// </param>
        /// <param name="size">
        /// Die neue Größe für das Shape
        /// </param>
        public TaskResizeShape(Container container, DocObj<PPT.ShapeRange> dstShape, RectF size)
            : base(container)
        {
            // Both arguments are required; a null shape or size fails at construction rather than
            // during processing.
            ThrowUtils.ThrowIfArgNull(dstShape, "dstShape");
            ThrowUtils.ThrowIfArgNull(size, "size");
            DstShape = dstShape;
            Size = size;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gibt das neue Zielshape an.
        /// </summary>
        public DocObj<PPT.ShapeRange> DstShape
        {
            get { return _dstShape; }
            private set { _dstShape = value; }
        }

        /// <summary>
        /// Gibt die Größe an.
        /// </summary>
        public RectF Size
        {
            get { return _size; }
            private set { _size = value; }
        }

        #endregion

        /// <summary>
        /// Ändert die größe des ShapeRange, der in <see cref="DstShape"/> angegeben ist.
        /// </summary>
        /// <returns>
        /// Gibt immer false zurück, da asynchrone Wartezeit an dieser Stelle nicht nötig ist.
        /// </returns>
        public override bool Process()
        {
            // Width and height are set one after the other; the position fields of the rectangle
            // are ignored.
            DstShape.Value.Width = Size.Width;
            DstShape.Value.Height = Size.Height;

            // Resizing completes synchronously, so no asynchronous wait is needed.
            return false;
        }
    }
}
