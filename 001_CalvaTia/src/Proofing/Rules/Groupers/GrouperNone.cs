/*
 * Puts all items into one group with a null key, even when there are none. Filter returns the
 * items unchanged, so grouping has no effect.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   using System.Collections;
   using System.Collections.Generic;
   using System.Linq;
   using MelmeTor;
   using MelmeTor.Patterns;
   public partial class GrouperNone : Singleton<GrouperNone>, IGrouper {
      public GrouperNone() {
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> items) {
         yield return new ImmutableGrouping<GrouperContext, object>(null,items);
      }
      public IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context) {
         return items;
      }
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         return context.First();
      }
   }
}
