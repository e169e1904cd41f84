/*
 * Groups text runs by their FontFormat under the ComparerNameSizeIndent equality, and filters runs
 * back to those equal to one format under the same comparer, so a group and its filter agree.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   using System.Collections.Generic;
   using System.Linq;
   using CalvaTia.Common.Models;
   using MelmeTor;
   using MelmeTor.Model;
   using MelmeTor.Patterns;
   public class GrouperByIndentFontFormat : IGrouper {
      public GrouperByIndentFontFormat() {
      }
      public IEqualityComparer<FontFormat> Comparer {
         get {
            return Singleton<FontFormat.ComparerNameSizeIndent>.Instance;
         }
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> items) {
         return
            items
               .OfType<TextRun>()
               .GroupBy(
                  textRun =>
                     textRun.DataC<FontFormat>(),
                  Comparer
               )
               .Select(
                  grouping =>
                     new Grouping<GrouperContext, object>(
                        new Context(grouping.Key),
                        grouping.ToArray()
                     )
               ).ToArray();
      }
      private class Context : GrouperContextValue<FontFormat> {
         public Context(FontFormat value) : base(value) {
         }
      }
      public IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context) {
         var fontFormat = (context as Context).Value;
         return
            items.OfType<TextRun>()
               .Where(
                  textRun =>
                     Comparer.Equals(textRun.DataC<FontFormat>(), fontFormat)
               ).ToArray();
      }
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         return
            context.First();
      }
   }
}
