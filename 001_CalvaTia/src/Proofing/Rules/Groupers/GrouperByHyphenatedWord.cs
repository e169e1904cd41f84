/*
 * Groups text runs by the hyphenated word stored in each run's Hyphenation data and filters runs
 * back to one word. Every item must be a TextRun, since Cast throws on anything else.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   using System.Collections.Generic;
   using System.Linq;
   using CalvaTia.Common.Models;
   using MelmeTor;
   using MelmeTor.Model;
   public class GrouperByHyphenatedWord : IGrouper {
      public GrouperByHyphenatedWord() {
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> textRuns) {
         return
            textRuns.Cast<TextRun>()
            .GroupBy(
               textRun =>
                  textRun.DataC<Hyphenation>().HyphenatedWord
            )
            .Select(
               grouping =>
                  new Grouping<GrouperContext, object>(
                     new Context(grouping.Key),
                     grouping.ToArray()
                  )
            );
      }
      private class Context : GrouperContextValue<string[]> {
         public Context(string[] value) : base(value) {
         }
      }
      public IEnumerable<object> Filter(IEnumerable<object> textRuns, GrouperContext context) {
         var hyphenatedWord = (context as Context).Value;
         return
            textRuns
               .Cast<TextRun>()
               .Where(
                  textRun =>
                     textRun.DataC<Hyphenation>().HyphenatedWord == hyphenatedWord
               );
      }
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         return
            context.First();
      }
   }
}
