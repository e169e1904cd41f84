/*
 * Groups text runs by the background half of the ColorPair that the Attribute returns, and filters
 * runs back down to one such color. Items that are not TextRun are dropped by both Group and
 * Filter. Group and Filter share BackgroundColor, so a run lands in a group exactly when Filter
 * with that group's context keeps it.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   using System.Collections.Generic;
   using System.Linq;
   using CalvaTia.Common.Attributes.TextRun;
   using CalvaTia.Common.Models;
   using MelmeTor;
   using MelmeTor.Model;
   public class GrouperByBackgroundColor : Base, IGrouper {
      public GrouperByBackgroundColor(
         Container container
         ) : base(container) {
         Attribute = new TextRunFontColors(container);
      }
      Common.Interfaces.IAttribute _Attribute;
      public Common.Interfaces.IAttribute Attribute {
         get {
            return _Attribute;
         }
         private set {
            this._Attribute = value;
         }
      }
      /// <summary>
      /// Runs the attribute does not cover get null, so they form one group with a null key instead
      /// of being skipped.
      /// </summary>
      Color BackgroundColor(TextRun textRun){
         return
            Attribute.Has(textRun)
            ?(Attribute.Get(textRun) as ColorPair).Background
            :null;
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> items) {
         return items
            .OfType<TextRun>()
            .GroupBy(BackgroundColor)
            .Select(
               grouping =>
                     new Grouping<GrouperContext, object>(
                        new Context(grouping.Key),
                        grouping.ToArray()
                     )
            );
      }
      public IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context) {
         // A context not built by this class makes the as-cast null, and reading Value then
         // throws.
         Color value = (context as Context).Value;
         return 
            items
               .OfType<TextRun>()
               .Where(
                  textRun =>
                     BackgroundColor(textRun) == value
                  );
      }
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         return
            context.First();
      }

      internal class Context : GrouperContextValue<Color> {
         public Context(Color value) : base(value) {
         }
      }
   }
}
