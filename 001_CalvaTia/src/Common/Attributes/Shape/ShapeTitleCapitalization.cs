/*
 * Classifies and rewrites the capitalization style of title placeholder text written in the listed
 * English variants. Get and Set pass a proper-noun list to the string capitalization helpers, and
 * that list is taken from the presentation's consumer context stored under this type.
 * CapitalizedWords is a static helper that collects words seen capitalized repeatedly across
 * shapes. The nested grouping class sorts shapes by their detected style, picks a prototype value
 * and limits which values may be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.EqualityComparer;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Text;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Patterns;

namespace CalvaTia.Common.Attributes.Shape
{
	public class ShapeTitleCapitalization : BaseAttributeShape
	{
		#region Constructors

		public ShapeTitleCapitalization(Container container)
			: base(container, typeof(StringCapitalization), false)
		{
			ValueEqualityComparerEquals = EqualityComparerCapitalizations.Instance;
			ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
			ValueToVisualConverter = ConverterStringCapitalizationToString.Instance;
			NodeDescriptionConverter = ConverterShapeNodeText.Instance;
			GroupDescriptionConverter = ConverterGroupNode.Instance;
			ValueGrouping = new AttributeValueGrouping(this);
		}

		#endregion Constructors

		#region BaseAttributeShape, IAttribute

		/// <summary>
		/// Language IDs checked against the first text run's font format in Has; a title in any
		/// other language does not get this attribute.
		/// </summary>
		public static HashSet<MsoLanguageID> SUPPORTED_LANGUAGES = new HashSet<MsoLanguageID>
		{
			MsoLanguageID.msoLanguageIDEnglishUS,
			MsoLanguageID.msoLanguageIDEnglishUK,
			MsoLanguageID.msoLanguageIDEnglishAUS,
			MsoLanguageID.msoLanguageIDEnglishCanadian,
			MsoLanguageID.msoLanguageIDEnglishNewZealand,
			MsoLanguageID.msoLanguageIDEnglishIreland,
			MsoLanguageID.msoLanguageIDEnglishSouthAfrica,
			MsoLanguageID.msoLanguageIDEnglishJamaica,
			MsoLanguageID.msoLanguageIDEnglishCaribbean,
			MsoLanguageID.msoLanguageIDEnglishBelize,
			MsoLanguageID.msoLanguageIDEnglishTrinidadTobago,
			MsoLanguageID.msoLanguageIDEnglishZimbabwe,
			MsoLanguageID.msoLanguageIDEnglishPhilippines,
			MsoLanguageID.msoLanguageIDEnglishIndonesia
		};

		/// <summary>
		/// Requires a plain title placeholder, not a center or vertical title, with a writable
		/// frame, non-whitespace text and at least one run. Only the first run's language is looked
		/// at.
		/// </summary>
		public override bool Has(IShape shape)
		{
			return base.Has(shape)
				&& shape.PlaceholderType == PpPlaceholderType.ppPlaceholderTitle
				&& shape.HasTextFrame && !shape.TextFrame.IsReadOnly
				&& !shape.TextFrame.Text.IsWhitespace()
				&& shape.TextFrame.TextRuns.Any() && SUPPORTED_LANGUAGES.Contains(shape.TextFrame.TextRuns.First().DataC<FontFormat>().LanguageID);
		}

		public override object Get(IShape shape)
		{
			return shape.TextFrame.Text.ToCapitalization(CurrentPresentationProperNouns(shape as TreeNode));
		}

		public override void Set(IShape shape, object p)
		{
			// The style is computed once over the full title text, and each run is then replaced
			// by the slice at the same start and length. This keeps each run's own formatting, but
			// it relies on ApplyCapitalization returning text of unchanged length.
			var capitalized = shape.TextFrame.Text.ApplyCapitalization((StringCapitalization)p, CurrentPresentationProperNouns(shape as TreeNode));
			// ToArray copies the run list before ReplaceText starts editing the frame.
			foreach (var textRun in shape.TextFrame.TextRuns.ToArray())
			{
				shape.TextFrame.ReplaceText(textRun.Range, capitalized.Substring(textRun.Range.Start, textRun.Range.Length));//preserve the formatting
			}
		}
		/// <summary>
		/// Walks up to the owning PresentationWrapper and returns its consumer-context entry for
		/// this type. When the node is null, there is no wrapper, or no entry exists, it returns an
		/// empty array instead.
		/// </summary>
		private static IEnumerable<string> CurrentPresentationProperNouns(TreeNode nod)
		{
			if (nod.IsNotNull())
			{
				var presentationWrapper = nod.ParentOfType<PresentationWrapper>();
				if (presentationWrapper.IsNotNull() && presentationWrapper.ConsumerContexts.ContainsKey(typeof(ShapeTitleCapitalization)))
				{
					return presentationWrapper.ConsumerContexts[typeof(ShapeTitleCapitalization)] as IEnumerable<string>;//possible null
				}
			}
			return new string[0];
		}
		/// <summary>
		/// Counts capitalized occurrences of each word, case-insensitively, across every shape that
		/// has text, and returns as an array the words seen capitalized more than once and never in
		/// lower case. Words of two letters or fewer, title-case indicators and sentence-initial
		/// words are not counted.
		/// </summary>
		public static object CapitalizedWords(IEnumerable<IShape> shapes)
		{
			var result = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
			foreach (var shape in shapes.Where(a => a.HasTextFrame && !string.IsNullOrEmpty(a.TextFrame.Text)))
			{
				foreach (var word in shape.TextFrame.Text.Words().SplitHyphenatedWords())
				{
					if (word.Range.Length > 2 && !word.IsTitleCaseIndicator() && !word.IsFirstWordInSentence)//don't add noise by counting first word in sentences
					{
						var count = result.ContainsKey(word.Text) ? result[word.Text] : 0;
						// Example: "Apollo", "Apollo" reaches 2 and is returned. With "Apollo",
						// "apollo", "Apollo" the count goes 1, then -1, and the -1 then blocks
						// further counting, so the word is dropped.
						if (word.Text.IsCapitalized() && count != -1)
						{
							result[word.Text] = count + 1;
						}
						else if (word.Text.IsLowerCase())
						{
							result[word.Text] = -1;
						}
					}
				}
			}
			return result.Where(a => a.Value > 1).Select(a => a.Key).ToArray();
		}
		#endregion BaseAttributeShape, IAttribute

		#region AttributeValueGrouping

		/// <summary>
		/// Grouping strategy for this attribute: it orders shapes by detected capitalization, takes
		/// the first item's value as the group prototype, and refuses to set None.
		/// </summary>
		internal sealed class AttributeValueGrouping : IAttributeValueGrouping
		{
			private IAttribute _attribute;

			public AttributeValueGrouping(IAttribute instance)
			{
				_attribute = instance;
			}

			public IEnumerable<object> Sort(IEnumerable<object> input)
			{
				// One proper-noun list, taken from the first TreeNode, is applied to every shape,
				// so the input must contain at least one TreeNode. Shapes without a text frame are
				// dropped from the sorted result.
				var properNouns = ShapeTitleCapitalization.CurrentPresentationProperNouns(input.OfType<TreeNode>().First());
				return input.Cast<IShape>()
					.Where(a => a.HasTextFrame)
					.Select(a => new { Shape = a, Capitalization = a.TextFrame.Text.ToCapitalization(properNouns) })
					.OrderBy(a => a.Capitalization).Select(a => a.Shape);
			}

			public object PrototypeValue(IEnumerable<object> items)
			{
				// An empty input yields null rather than a value.
				if (items.Any())
				{
					return _attribute.Get(items.First() as IShape);
				}
				return null;
			}

			public bool CanSet(object val, IEnumerable<object> input)
			{
				// Only values above None can be set, so None is never written back through
				// grouping.
				return (StringCapitalization)val > StringCapitalization.None;
			}
		}

		#endregion AttributeValueGrouping
	}
}
