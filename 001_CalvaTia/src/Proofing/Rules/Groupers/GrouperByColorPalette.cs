/*
 * Groups the non-placeholder shapes among the items by the color palette that their design name
 * maps to in the owning presentation, and filters shapes back to one palette. The palette table is
 * read from the IPresentation above the first TreeNode in the input. Both Group and Filter
 * therefore need at least one TreeNode whenever the input is not empty.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   using System.Collections.Generic;
   using System.Linq;
   using CalvaTia.Common.ClientServer;
   using CalvaTia.Common.Interfaces;
   using CalvaTia.Common.Models;
   using MelmeTor;
   using MelmeTor.Model;
   public class GrouperByColorPalette : IGrouper {
      public GrouperByColorPalette() {
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> items) {
         // Returns before the tree-node lookup, which would throw on an empty sequence.
         if(!items.Any()){
            return Enumerable.Empty<IGrouping<GrouperContext, object>>();
         }
         // The items are walked more than once (Any, this lookup, then the grouping), so a
         // sequence that can be read only once would not survive.
         var colorPalettes = items.OfType<TreeNode>().First().ParentOfType<IPresentation>().ColorPalettes;
         return
            items
               .OfType<IShape>()
               .Where(shape => !Client.IsPlaceholder(shape.Id))
               .GroupBy(shape => colorPalettes[shape.DesignName])
               .Select(
                  grouping =>
                        new Grouping<GrouperContext, object>(
                           new Context(grouping.Key),
                           grouping.ToArray()
                        )
               );
      }
      public class Context : GrouperContextValue<ColorPalette> {
         public Context(ColorPalette value) : base(value) {
         }
      }
      /// <summary>
      /// Filter needs the same palette lookup as Group, leaves out the placeholders as Group does,
      /// and returns empty for empty input before looking for a tree node.
      /// </summary>
      public IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context) {
         if(!items.Any()){
            return Enumerable.Empty<object>();
         }
         var colorPalettes = items.OfType<TreeNode>().First().ParentOfType<IPresentation>().ColorPalettes;
         return items.OfType<IShape>()
            .Where(shape => !Client.IsPlaceholder(shape.Id))
            .Where(shape => colorPalettes[shape.DesignName] == (context as Context).Value);
      }
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         return
            context.First();
      }
   }
}
