/*
 * Extension methods that run a mixed array of rule components as a pipeline. The first IExtractor
 * splits the input into sequences, and each IItemProcessor transforms every sequence in array
 * order. The first IGrouper, or the GrouperNone singleton when there is none, then groups or
 * filters the results. Every public pipeline returns an array.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Proofing.Rules.Extractors;
using CalvaTia.Proofing.Rules.Groupers;
using MelmeTor;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules
{
  public static class PreProcessor
  {
    public static IEnumerable<object> Process(this object[] processors, IEnumerable<object> items)
    {
      foreach (IItemProcessor itemProcessor in processors.OfType<IItemProcessor>())
        items = itemProcessor.Process(items).ToArray();

      return items;
    }

    public static IEnumerable<IEnumerable<object>> ExtractAndProcess(this object[] processors, IEnumerable<object> items)
    {
      // First throws InvalidOperationException when the array holds no IExtractor.
      return processors.OfType<IExtractor>().First().Extract(items).Select(processors.Process).ToArray();
    }

    public static IEnumerable<IGrouping<GrouperContext, object>> ExtractProcessGroup(this object[] processors, IEnumerable<object> items)
    {
      var extractor = processors.OfType<IExtractor>().First();
      var itemProcessors = processors.OfType<IItemProcessor>();
      var itemGrouper = processors.Grouper();

      return extractor.Extract(items).Select(processors.Process).SelectMany(itemGrouper.Group).ToArray();
    }

    public static IEnumerable<object> ExtractProcessFilter(this object[] processors, IEnumerable<object> items, GrouperContext context)
    {
      var extractor = processors.OfType<IExtractor>().First();
      var itemProcessors = processors.OfType<IItemProcessor>();
      var itemFilter = processors.Grouper();

      // Filter(context) supplies the selector that SelectMany applies to each processed sequence,
      // flattening the results into one sequence.
      return extractor.Extract(items).Select(processors.Process).SelectMany(itemFilter.Filter(context)).ToArray();
    }

    public static IGrouper Grouper(this object[] processors)
    {
      var grouper = processors.OfType<IGrouper>().FirstOrDefault();
      // Falling back to GrouperNone lets callers group or filter without checking for a missing
      // grouper.
      if (Utils.IsNull(grouper))
        grouper = Singleton<GrouperNone>.Instance;

      return grouper;
    }
  }
}
