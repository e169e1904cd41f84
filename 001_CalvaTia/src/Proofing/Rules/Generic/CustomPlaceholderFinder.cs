using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CalvaTia.Common.Enums;
using CalvaTia.Common.Interfaces;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules.Generic
{
	public class CustomPlaceholderFinder : IPlaceholderFinder
	{
		private string _name;

		public CustomPlaceholderFinder()
		{
		}

		#region Xml serializable properties

		/// <summary>
		/// Gets or sets the name wildcard pattern (DOS).
		/// </summary>
		[SerializeAttribute]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		#endregion

		#region Implementation of IPlaceholderFinder

		/// <summary>
		/// Finds the shape placeholder links using the Name to do so.
		/// </summary>
		/// <param name="presentation">The presentation.</param>
		/// <returns>Gets a collection key value pair where shape is the key and place holder the value.</returns>
		public IEnumerable<KeyValuePair<IShape, IShape>> FindShapePlaceholderLinks(IPresentation presentation)
		{
			// Throws when Name is null; the pattern is matched anywhere in the shape name unless
			// WildcardsToRegex anchors it.
			var regex = new Regex(Name.WildcardsToRegex());
			var list = new List<KeyValuePair<IShape, IShape>>();

			foreach (var shape in presentation.SlideShapes.Where(x => x.Shapes != null && regex.IsMatch(x.Name)))
			{
				// Each matching slide shape is marked as a placeholder of mixed type before its
				// layout match is looked up.
				shape.ShapeType = MsoShapeType.msoPlaceholder;
				shape.PlaceholderType = PpPlaceholderType.ppPlaceholderMixed;

				var master = presentation.MasterShapes.Where(x => x.Type == ShapeType.LAYOUT);
				// Searches both layout shapes and their direct children.
				master = master.Concat(master.SelectMany(x => x.Shapes));

				// An exact name match wins; otherwise the first layout shape whose name fits the
				// pattern is used. Shapes with no match are left out of the result.
				var placeholder = master.FirstOrDefault(x => x.Name == shape.Name);
				if(placeholder == null)
					placeholder = master.FirstOrDefault(x => regex.IsMatch(x.Name));

				if (placeholder != null)
					list.Add(new KeyValuePair<IShape, IShape>(shape, placeholder));
			}
			
			return list;
		}
		#endregion
	}
}
