/*
 * Chooses, from a set of candidate values, the one that best fits a given value, by dispatching on
 * the value's runtime type to a chooser registered in a static table. The int and Color entries
 * share a comparison-based chooser, and the FontEmphasis entry compares emphasis levels. Each
 * chooser returns the first matching candidate if there is one, or else the first candidate.
 * GetValue uses the same table that IsTypeSupported checks, so callers check support first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Models;
using MelmeTor.Extensions;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules.Generic
{
	public class BestFitChooser : Singleton<BestFitChooser>
	{
		/// <summary>
		/// The table is keyed by type and filled once, and one chooser instance serves several
		/// types.
		/// </summary>
		private static readonly Dictionary<Type, IBestFitChooser> Types = new Dictionary<Type, IBestFitChooser>
		                                                                  	{
		                                                                  		{
		                                                                  			typeof(int), 
																			BestFitChooserIComparable.Instance
		                                                                  			},
		                                                                  		{
		                                                                  			typeof(Color),
																			BestFitChooserIComparable.Instance
		                                                                  			},
		                                                                  		{
		                                                                  			typeof(FontEmphasis),
																			BestFitChooserEmphasis.Instance
		                                                                  			},
		                                                                  	};

		public bool IsTypeSupported(Type type)
		{
			return Types.ContainsType(type);
		}

		public object GetValue(object value, IEnumerable<object> values)
		{
			// A null value throws here at GetType, before any chooser runs.
			return GetChooser(value.GetType()).Choose(value, values);
		}

		private IBestFitChooser GetChooser(Type type)
		{
			return Types.TryGetValueByType(type);
		}

		#region Emphasis
		public class BestFitChooserEmphasis : Singleton<BestFitChooserEmphasis>, IBestFitChooser
		{

			#region IBestFitChooser Members

			public object Choose(object value, IEnumerable<object> values)
			{
				// A null value casts without error, gives every candidate key 1, and so returns
				// the first candidate.
				var comparer = (FontEmphasis)value;
				// Matches get key 0 and the rest key 1, and the ascending order puts key 0 first,
				// so a matching candidate wins whenever one exists. Throws on an empty set or
				// a non-FontEmphasis element.
				return
					values
						.Cast<FontEmphasis>()
						.GroupBy(x => comparer != null && comparer.Level != null && Equals(comparer.Level.Value, x.Level != null ? x.Level.Value: null) ? 0: 1)
						.OrderBy(x => x.Key)
						.First()
						.First();
			}
			
			#endregion
		}

		public class BestFitChooserIComparable : Singleton<BestFitChooserIComparable>, IBestFitChooser
		{

			#region IBestFitChooser Members

			public object Choose(object value, IEnumerable<object> values)
			{
				var comparer = value as IComparable;
				// GroupBy keeps input order inside each group, so the first equal candidate wins.
				// For example, value 3 with candidates [5, 3, 7] groups into {1: 5, 7} and {0: 3},
				// and returns 3. A value that is not IComparable gives every candidate key 1, so
				// the first candidate is returned. An empty set throws at First.
				return values
					.GroupBy(x => comparer != null && comparer.CompareTo(x) == 0 ? 0: 1)
					.OrderBy(x => x.Key)
					.First()
					.First();
			}
			
			#endregion
		}

		#endregion

		interface IBestFitChooser
		{
			object Choose(object value, IEnumerable<object> values);
		}
	}
}
