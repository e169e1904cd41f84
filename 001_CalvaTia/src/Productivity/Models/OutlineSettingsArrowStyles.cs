/*
 * Supplies outline arrow styles, with default choices given as positions in the style list.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Productivity.Models
{
    public class OutlineSettingsArrowStyles : OutlineSettings<LineArrowStyle>
    {
        public OutlineSettingsArrowStyles(Container container) : base(container)
        {
        }

        /// <summary>
        /// Each number is a position in Values, so Head defaults to the fifth arrow style.
        /// </summary>
        protected override IDictionary<string, int> DefaultPreferences()
        {
            return new Dictionary<string, int>()
            {
                {"Start",       0},
                {"Head",        4},
                {"Tail",        5},
                {"StartAndTail",6}
            };
        }

        protected override IEnumerable<LineArrowStyle> Values
        {
            get
            {
                // A new ShapeOutlineArrowStyle is built on every read, so the sequence is
                // recomputed each time.
                return new ShapeOutlineArrowStyle(Container).ValueSet.Cast<LineArrowStyle>();
            }
        }
    }
}
