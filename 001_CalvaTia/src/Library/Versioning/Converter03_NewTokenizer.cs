/*
 * Keeps position 3 in the conversion chain while changing nothing: both Convert overloads hand
 * back the very object they receive, so the chain's version count still includes this step.
 */
namespace CalvaTia.Library.Versioning
{
    using System.Xml.Linq;
    using CalvaTia.Library.Index;
    using CalvaTia.Library.Interfaces;
    using IConverter = CalvaTia.Library.Interfaces.IConverter;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    public class Converter03_NewTokenizer : IConverter
    {
        #region Public Methods

        public XElement Convert(XElement index)
        {
            return index;
        }

        public LibraryPart Convert(LibraryPart part)
        {
            return part;
        }

        #endregion Public Methods
    }
}
