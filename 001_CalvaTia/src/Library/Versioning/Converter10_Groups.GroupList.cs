/*
 * Scans index elements in order and splits them into runs, each opened by a TOC element and
 * extended by the Divider elements right after it. Every run is added as a grouping keyed by its
 * TOC element. For example, TOC, Divider, Divider, other, Divider, TOC gives the runs [TOC,
 * Divider, Divider] and [TOC], and the lone Divider is dropped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MelmeTor;

namespace CalvaTia.Library.Versioning
{
    public partial class Converter10_Groups
    {
        private sealed partial class GroupList
        {
            /// <summary>
            /// Collects the agenda runs: each TOC entry together with the Divider entries that
            /// follow it directly.
            /// </summary>
            public void Collect(IEnumerable<XElement> elements)
            {
                // Reset at the start, so a second Collect never carries elements over.
                _temp = new List<XElement>();
                foreach (var element in elements)
                {
                    // A missing attribute gives null, which falls to the last branch and closes
                    // any open run.
                    var type = (string)element.Attribute(Consts.INDEX_TYPE);
                    if (type == Consts.TYPE_TOC)
                    {
                        Flush();
                        _temp.Add(element);
                    }
                    else if (type == Consts.TYPE_DIVIDER && _temp.Any())
                        _temp.Add(element);
                    else
                        Flush();
                }
                // Closes the last run, which no later element would flush.
                Flush();
            }

            private void Flush()
            {
                // An empty buffer adds nothing, so repeated flushes do no harm.
                if (_temp.Any())
                    Add(new Grouping<object, XElement>(_temp.First(), _temp.ToArray()));
                _temp = new List<XElement>();
            }
        }
    }
}
