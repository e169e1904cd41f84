namespace CalvaTia.Library.Publishing
{
    using System.Linq;
    using System.Collections.Generic;
    using CalvaTia.Library.Index;
    using MelmeTor.Model;

    /// <summary>
    /// Veröffentlichungstype für Vorlagen
    /// </summary>
    public class PublishTypeTemplate : PublishTypeBase
    {
        #region ctors

        /// <summary>
        /// Initialisiert eine neue instanz der <see cref="PublishTypeTemplate"/> klasse.
        /// </summary>
        /// <param name="container">
        /// Der container.
        /// </param>
        public PublishTypeTemplate(Container container)
            : base(container)
        {
        }

        #endregion

        #region methods

        /// <inheritdoc />
        public override bool Intersects(IEnumerable<IndexEntryType> indexEntryTypes)
        {
            // Only a single-type set qualifies: a mixed request that includes templates alongside
            // other types is rejected here.
            if (indexEntryTypes.Count() > 1)
            {
                return false;
            }

            // An empty set yields false; the match is only for exactly the template type.
            return indexEntryTypes.Contains(IndexEntryType.Template);
        }

        #endregion
    }
}
