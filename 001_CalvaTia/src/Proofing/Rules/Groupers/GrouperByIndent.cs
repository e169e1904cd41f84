/*
 * Groups text runs by the integer Indent in their FontFormat data and filters runs back to one
 * indent; non-TextRun items are skipped.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   using System.Collections.Generic;
   using System.Linq;
   using CalvaTia.Common.Models;
   using MelmeTor;
   using MelmeTor.Model;
   public class GrouperByIndent : IGrouper {
      public GrouperByIndent() {
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> items) {
         return
            items
               .OfType<TextRun>()
               .GroupBy(
                  textRun =>
                     textRun.DataC<FontFormat>().Indent
               )
               .Select(
                  grouping =>
                     new Grouping<GrouperContext, object>(
                        new Context(grouping.Key),
                        grouping.ToArray()
                     )
               );
      }
      internal class Context : GrouperContextValue<int> {
         public Context(int value) : base(value) {
         }
      }
      public IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context) {
         var indent = (context as Context).Value;
         return
            items
               .OfType<TextRun>()
               .Where(
                  textRun =>
                     textRun.DataC<FontFormat>().Indent == indent
               );
      }
      /// <summary>
      /// Only the first context is kept; an empty sequence makes First throw.
      /// </summary>
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         return
            context.First();
      }
   }
}
