/*
 * Marks index entries that belong together as groups. Convert hands the entries to
 * GroupList.Collect. MakeGroup then gives each resulting group one fresh GUID from GuidFactory,
 * plus each member's position and the member count, editing the index in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using MelmeTor.Logging;
using MelmeTor.Os;
using MelmeTor.Extensions;

namespace CalvaTia.Library.Versioning

{
    public partial class Converter10_Groups : IConverter
    {
        #region Public Methods

        public Converter10_Groups()
        {
            GuidFactory = new GuidFactory();
        }

        public XElement Convert(XElement index)
        {
            foreach (var elements in Group(index.Elements()))
            {
                MakeGroup(elements);
            }

            return index;
        }

        public LibraryPart Convert(LibraryPart part)
        {
            return part;
        }

        public IEnumerable<IGrouping<object, XElement>> Group(IEnumerable<XElement> elements)
        {
            var grouped = new GroupList();
            grouped.Collect(elements);
            return grouped;
        }

        /// <summary>
        /// Example: a group of three gets the same GUID on all members, positions 0, 1 and 2, and a
        /// member count of 3 on each; a new GUID is drawn on every call, so each group gets its
        /// own.
        /// </summary>
        public void MakeGroup(IEnumerable<XElement> elements)
        {
            var guid = GuidFactory.Create();
            var length = elements.Count();
            foreach (var i in Enumerable.Range(0, length))
            {
                var el = elements.ElementAt(i);
                el.AddAttribute(Consts.INDEX_GROUP, guid);
                el.AddAttribute(Consts.INDEX_GROUP_POSITION, i);
                el.AddAttribute(Consts.INDEX_GROUP_MEMBERS, length);
            }
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Set in the constructor and replaceable afterwards; MakeGroup reads it on every call.
        /// </summary>
        public GuidFactory GuidFactory { get; set; }

        #endregion Public Properties

        #region Private Classes

        private sealed partial class GroupList : List<IGrouping<object, XElement>>
        {
            private List<XElement> _temp;
        }

        #endregion Private Classes
    }
}
