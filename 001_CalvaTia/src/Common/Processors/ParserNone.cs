/*
 * Returns the input sequence itself, so items reach the next step exactly as given.
 */
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Processors
{
    public class ParserNone : MelmeTor.Patterns.Singleton<ParserNone>,
        IItemProcessor,
        IParser
    {
        public IEnumerable<object> Process(IEnumerable<object> items)
        {
            return items;
        }
    }
}
