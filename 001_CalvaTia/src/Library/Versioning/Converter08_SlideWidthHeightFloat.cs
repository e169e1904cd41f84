/*
 * Occupies position 8 of the conversion chain without changing anything: both Convert overloads
 * return their argument as is, so only the version number moves past this step.
 */
namespace CalvaTia.Library.Versioning
{
    using System;
    using System.Xml.Linq;
    using CalvaTia.Library.Interfaces;
    using IConverter = CalvaTia.Library.Interfaces.IConverter;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.IO;
    using MelmeTor.Logging;
    using MelmeTor.Model;

    public class Converter08_SlideWidthHeightFloat : IConverter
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
