/*
 * Groups text runs by the line they sit on, keyed by the owning shape and the line index, and lets
 * several line contexts be merged so one filter can select runs on any of those lines. Group
 * produces single-key contexts, and Join unions the keys from all given contexts without
 * duplicates. Filter keeps runs that match any key of the context.
 */
namespace CalvaTia.Proofing.Rules.Groupers {
    using System;
   using System.Collections.Generic;
   using System.Linq;
   using CalvaTia.Common.Interfaces;
   using CalvaTia.Common.Models;
   using MelmeTor;
   using MelmeTor.Model;
   public class GrouperByLine : IGrouper {
      public GrouperByLine() {
      }
      public IEnumerable<IGrouping<GrouperContext, object>> Group(IEnumerable<object> items) {
         return
            items
               .Cast<TextRun>()
               .GroupBy(
                  textRun =>
                     new Key(textRun.TextFrame.Shape, textRun.LineIndex)
               )
               .Select(
                  grouping =>
                     new Grouping<GrouperContext, object>(
                        new Context(grouping.Key),
                        grouping
                     )
               )
               .ToArray();
      }
      public IEnumerable<object> Filter(IEnumerable<object> items, GrouperContext context) {
         return
            items
               .OfType<TextRun>()
               .Where(
                  textRun => (context as Context).Value.Any(
                     key => key.Matches(textRun)
                  )
               )
               .ToArray();
      }
      public GrouperContext Join(IEnumerable<GrouperContext> context) {
         // Contexts of other types are dropped. Joining {(A,0)} and {(A,0),(B,2)} gives
         // {(A,0),(B,2)}. An empty input gives a context with no keys, whose filter keeps nothing.
         return new Context(
            context
               .OfType<Context>()
               .SelectMany(ctx => ctx.Value)
               .Distinct()
               .ToArray()
            );
      }
      class Key : IEquatable<Key> {
         IShape shape;
         int line;
         public Key(IShape shape, int line) {
            Shape = shape;
            Line = line;
         }
         public IShape Shape {
            get {
               return this.shape;
            }
            set {
               this.shape = value;
            }
         }
         public int Line {
            get {
               return this.line;
            }
            set {
               this.line = value;
            }
         }
         public bool Matches(TextRun textRun) {
            return
               (textRun.TextFrame.Shape == Shape) &&
               (textRun.LineIndex == Line);
         }
         public override bool Equals(object obj) {
            return Equals(obj as Key);
         }
         public override int GetHashCode() {
            // Keys with the same shape and line hash equally; a null Shape would throw here.
            return Shape.GetHashCode() ^ Line.GetHashCode();
         }
         public bool Equals(Key other) {
            // Shape is compared with == on the IShape interface type, which compares references,
            // matching the check in Matches.
            return Utils.IsNotNull(other) && (Shape == other.Shape) && (Line == other.Line);
         }
      }
      class Context : GrouperContext {
         Key[] _Value;
         public Context(Key value) : this(new Key[]{value}) {
         }
         public Context(Key[] value) {
            Value = value;
         }
         public Key[] Value {
            get {
               return _Value;
            }
            private set {
               this._Value = value;
            }
         }
      }
   }
}
