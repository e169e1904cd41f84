/*
 * Defines a builder content page for agenda slides. It passes fixed settings to the base page (TOC
 * and Divider entry types, no section, single selection) and adds a layout type that also takes
 * part in equality and hashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Resources;

using CalvaTia.Agenda.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;

namespace CalvaTia.Builder.Models
{
    public class BuilderNodeAgenda : BuilderNodeContent, IEquatable<BuilderNodeAgenda>
    {
        public AgendaSlideType LayoutType { get; set; }

        /// <summary>
        /// Only the container, id, folder, filter and grouping comparer come from the caller.
        /// </summary>
        public BuilderNodeAgenda(Container container, string id, AgendaSlideType layoutType, string folder, BuilderFilterNode filter = null, IComparer<object> groupingComparer = null) 
            : base(container, id, new[] { IndexEntryType.TOC, IndexEntryType.Divider }, SectionType.NoSection, SelectionType.Single, folder, filter, groupingComparer)
        {         
            LayoutType = layoutType;    
        }


        public override bool Equals(object obj)
        {
            return this.Equals(obj as BuilderNodeAgenda);
        }

        /// <summary>
        /// Default object equality method.
        /// </summary>
        /// <param name="other"> The other object. </param>
        /// <returns> True if the objects are equal; otherwise, false. </returns>
        public bool Equals(BuilderNodeAgenda other)
        {
            // This call resolves to the BuilderNodeContent overload; if that comparison fails, the
            // && stops before other.LayoutType is read.
            return (base.Equals(other) && Utils.AreEqual(LayoutType, other.LayoutType));
        }

        /// <summary>
        /// Hash function.
        /// </summary>
        /// <returns> A hash value. </returns>
        public override int GetHashCode()
        {
            // The layout type's hash is XORed onto the content page hash, so two pages that differ
            // only in layout type usually hash differently.
            return base.GetHashCode() ^ LayoutType.GetHashCode();
        }
    }
}
