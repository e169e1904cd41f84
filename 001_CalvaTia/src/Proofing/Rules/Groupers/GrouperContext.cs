/*
 * GrouperContext is an empty base type for grouper contexts. GrouperContextValue adds one typed
 * value fixed at construction, which each grouper reads back after casting.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
   public class GrouperContext {
      public GrouperContext() {
      }
   }
   public class GrouperContextValue<T> : GrouperContext {
      public GrouperContextValue(
         T value
         ){
         Value = value;
      }
      T _Value;
      public T Value {
         get {
            return _Value;
         }
         private set {
            _Value = value;
         }
      }
   }
}
