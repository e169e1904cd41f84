/*
 * Reads an index file's format version from its version attribute, passing 0 as the fallback, so
 * an index without one counts as never converted and every converter applies.
 */
namespace CalvaTia.Library.Versioning
{
    using System.Xml.Linq;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;

    public static class IndexFileUtils
    {
        #region Public Methods

        public static int Version(this XElement index)
        {
            return index.AttributeInt(Consts.INDEX_VERSION, 0);
        }

        #endregion Public Methods
    }
}
