/*
 * Runs the ordered chain of index converters that brings an index file up to the current format.
 * The format version is simply the number of converters, and an index's stored version says how
 * many have already been applied. ActiveConverters skips that many, and Convert feeds the index
 * through the rest in order, each converter receiving the previous result. After any conversion
 * the version attribute is set to the current count.
 */
namespace CalvaTia.Library.Versioning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using CalvaTia.Library.Interfaces;
    using IConverter = CalvaTia.Library.Interfaces.IConverter;
    using CalvaTia.Library.Models;
    using MelmeTor.Extensions;
    using MelmeTor.Logging;
    using MelmeTor.Model;

    public class Converters
    {
        #region Private Fields

        private readonly IConverter[] _converters;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// A converter's position is its version step, so new converters belong at the end; moving
        /// or removing one would make stored versions point at the wrong step.
        /// </summary>
        public Converters(Container container)
            : this(new IConverter[] { new Converter01_Renamings(), // 1
                                      new Converter02_Root(container), // 2
                                      new Converter03_NewTokenizer(), // 3
                                      new Converter04_ShapeId(), // 4
                                      new Converter05_FixId(), // 5
                                      new Converter06_RemoveID(), // 6
                                      new Converter07_RenameMasterToTemplate(), // 7
                                      new Converter08_SlideWidthHeightFloat(), // 8
                                      new Converter09_RenameAgendaToTOC(), // 9
                                      new Converter10_Groups() // 10
            })
        { }

        #endregion Public Constructors

        #region Public Methods

        public Converters(IConverter[] converters)
        {
            _converters = converters;
        }

        public bool MustConvert(XElement index)
        {
            return index.Version() < Version;
        }

        /// <summary>
        /// Example: an index at version 3 with ten converters runs converters 4 to 10, and an index
        /// at 10 or above runs none; a negative stored version skips nothing, so all of them run.
        /// </summary>
        public IEnumerable<IConverter> ActiveConverters(XElement index)
        {
            var version = index.Version();
            if (version < Version)
            {
                return InternalConverters.Skip(version);
            }
            return Enumerable.Empty<IConverter>();
        }

        public XElement Convert(XElement index)
        {
            var converted = index;
            var converters = ActiveConverters(index);

            if (converters.Any())
            {
                foreach (var converter in converters)
                {
                    converted = converter.Convert(converted);
                }
                // Written only when something ran, so an index that is already current is returned
                // exactly as given.
                converted.SetAttributeValue(Consts.INDEX_VERSION, Version.ToString());
            }
            return converted;
        }

        #endregion Public Methods

        #region Public Properties

        public int Version
        {
            get { return InternalConverters.Length; }
        }

        /// <summary>
        /// Returns the first converter of type T, or the default value when none matches; this lets
        /// a caller reach one instance, such as Converter02_Root, whose Root property shapes its
        /// output.
        /// </summary>
        public T OfType<T>()
        {
            return InternalConverters.OfType<T>().FirstOrDefault();
        }

        public IConverter[] InternalConverters
        {
            get { return _converters; }
        }

        #endregion Public Properties
    }
}
