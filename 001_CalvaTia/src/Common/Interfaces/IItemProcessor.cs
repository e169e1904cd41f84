using System.Collections.Generic;

namespace CalvaTia.Common.Interfaces
{
    /// <summary>
    /// One step of a rule's pre-processing: takes the items of the previous step (shapes, text
    /// runs...) and returns the items the next step works on.
    /// </summary>
    public interface IItemProcessor
    {
        IEnumerable<object> Process(IEnumerable<object> items);
    }
}
