namespace CalvaTia.Library.Publishing
{
    using System.Linq;
    using System.Collections.Generic;
    using CalvaTia.Library.Index;
    using MelmeTor.Model;

    /// <summary>
    /// Veröffentlichungstype für Folien
    /// </summary>
    public class PublishTypeSlides : PublishTypeBase
    {
        #region ctors

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="PublishTypeSlides"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        public PublishTypeSlides(Container container)
            : base(container)
        {
        }

        #endregion

        #region methods

        /// <inheritdoc />
        public override bool Intersects(IEnumerable<IndexEntryType> indexEntryTypes)
        {
            // Only a single-type set qualifies: if anything besides slides is requested, this
            // publish type does not apply, even when slides are among the types.
            if (indexEntryTypes.Count() > 1)
            {
                return false;
            }

            // An empty set also yields false, because it cannot contain the slide type.
            return indexEntryTypes.Contains(IndexEntryType.Slide);
        }

        #endregion
    }
}
