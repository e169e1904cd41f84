/*
 * Groups text runs by the first character of their text and filters runs back to one such
 * character; non-TextRun items are skipped.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   using System.Collections;
   using System.Collections.Generic;
   using System.Linq;
   using CalvaTia.Common.Models;
   using MelmeTor;
   using MelmeTor.Model;
   public class GrouperPunctuationWhitespace : IGrouper {
      public GrouperPunctuationWhitespace() {
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> items) {
         return
            items
               .OfType<TextRun>()
               .GroupBy(
                  textRun =>
                     textRun.Text.First()
               )
               .Select(
                  grouping =>
                     new Grouping<GrouperContext, object>(
                        new Context(grouping.Key),
                        grouping.ToArray()
                     )
               );
      }
      public IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context) {
         var value = (context as Context).Value;
         return
            items
               .OfType<TextRun>()
               .Where(
                  textRun =>
                     textRun.Text.First() == value
               )
               .ToArray();
      }
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         return
            context.First();
      }
      private class Context : GrouperContextValue<char> {
         public Context(char value) : base(value) {
         }
      }
   }
}
