using System.Collections.Generic;

namespace CalvaTia.Common.Interfaces
{
    /// <summary>
    /// Splits items (usually shapes) into the parts a check looks at, e.g. text runs, paragraphs or
    /// numbers.
    /// </summary>
    public interface IParser
    {
        IEnumerable<object> Process(IEnumerable<object> items);
    }
}
