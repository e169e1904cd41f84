/*
 * An immutable before/after pair where either side may be null, marking a removed or an added
 * item. Equality compares both sides with Utils.AreEqual, and the extension methods project the
 * non-null side of each pair from a sequence.
 */
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using System.Collections.Generic;
using System;
using System.Linq;

namespace CalvaTia.TemplateChanger.Processors
{
  public class Transformation<T> : IEquatable<Transformation<T>>
  {
    #region Fields

    private T before;
    private T after;

    #endregion Fields

    #region Constructors

    public Transformation(T before, T after)
    {
      Before = before;
      After = after;
    }

    #endregion Constructors

    #region Properties

    public T Before
    {
      get
      {
        return before;
      }
      private set
      {
        before = value;
      }
    }

    public T After
    {
      get
      {
        return after;
      }
      private set
      {
        after = value;
      }
    }

    #endregion Properties

    #region Methods

    public override int GetHashCode()
    {
      // The hash comes from ToString, so it holds while two equal pairs give the same string.
      return ToString().GetHashCode();
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (!(obj is Transformation<T>))
      {
        return false;
      }

      return Equals(obj as Transformation<T>);
    }

    public bool Equals(Transformation<T> other)
    {
      // A null other is never equal; otherwise both Before and After must match.
      return Utils.IsNotNull(other) && Utils.AreEqual(Before, other.Before) && Utils.AreEqual(After, other.After);
    }

    #endregion Methods
  }

  public static class TransformationExtensions
  {
    #region Methods

    public static IEnumerable<T> BeforeNotNull<T>(this IEnumerable<Transformation<T>> transformations)
    {
      // Pairs with a null Before, the added items, are dropped; the query is lazy and reruns on
      // each enumeration.
      return transformations.Where(a => Utils.IsNotNull(a.Before)).Select(a => a.Before);
    }

    public static IEnumerable<T> AfterNotNull<T>(this IEnumerable<Transformation<T>> transformations)
    {
      // Pairs with a null After, the removed items, are dropped; evaluation is lazy as well.
      return transformations.Where(a => Utils.IsNotNull(a.After)).Select(a => a.After);
    }

    #endregion Methods
  }
}
