namespace CalvaTia.Library.Tasks
{
    using MelmeTor.Model;
    using static MelmeTor.Threading.Tasks;
    using CalvaTia.Library.Index;

    using PPT = Microsoft.Office.Interop.PowerPoint;

    /// <summary>
    /// Fügt Folie(n) anhand des <see cref="IndexEntry"/>s ein.
    /// </summary>
    public class TaskInsertSlide : Node
    {
        #region ctors

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="TaskInsertSlide"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        /// <param name="entry">
        /// Der Indexeintrag der einzufügenden Folie(n).
        /// </param>
        /// <param name="destination">
        /// Die Präsentation, in die die Folie eingesetzt werden soll.
        /// </param>
        /// <param name="slideIndex">
        /// Der Index, an den die Folie eingefügt werden soll.
        /// </param>
        /// <param name="isKeepingSourceFormatting">
        /// Gibt die Einstellung an, ob das Original-Format der Folie beibehalten oder vom Zielformat angepasst werden soll.
        /// </param>
        public TaskInsertSlide(Container container, IndexEntry entry, PPT.Presentation destination, int slideIndex, bool isKeepingSourceFormatting)
            : this(container, entry, destination, new DocObj<int>(container, slideIndex), isKeepingSourceFormatting)
        {
        }

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="TaskInsertSlide"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        /// <param name="entry">
        /// Der Indexeintrag der einzufügenden Folie(n).
        /// </param>
        /// <param name="destination">
        /// Die Präsentation, in die die Folie eingesetzt werden soll.
        /// </param>
        /// <param name="slideIndex">
        /// Der Index, an den die Folie eingefügt werden soll.
        /// </param>
        /// <param name="isKeepingSourceFormatting">
        /// Gibt die Einstellung an, ob das Original-Format der Folie beibehalten oder vom Zielformat angepasst werden soll.
        /// </param>
        public TaskInsertSlide(Container container, IndexEntry entry, PPT.Presentation destination, DocObj<int> slideIndex, bool isKeepingSourceFormatting)
            : base(container)
        {
            // Shared between the two steps below: the first step fills it, the second reads it.
            PPT.Presentation localCopy = null;
            AddNode(
                new Invoke(Container, () =>
                {
                    // Called for its side effect on the entry before the presentation is opened.
                    entry.ToSlideIndex();
                    localCopy = entry.ToPresentation(container);
                }));
            // Reading the section count first is a warm-up for slowly loading PowerPoint objects;
            // the retry repeats both steps until the copy succeeds.
            AddNode(
                new Retry(
                    Container,
                    new Invoke(Container, () => { var sectionCount = localCopy.SectionProperties.Count; }), // workaround for slow loading powerpoint objects - accessing the sections first lets the subsequent copy succeed.
                    new Invoke(Container, () => localCopy.CopyAndPaste(slideIndex, isKeepingSourceFormatting))));
        }

        #endregion
    }
}
