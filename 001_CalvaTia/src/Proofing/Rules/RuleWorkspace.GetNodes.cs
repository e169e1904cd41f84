/*
 * Builds tree nodes for the slide shapes selected by this rule's tags and skips shapes that
 * IsInternalShape rejects. Ordinary shapes are yielded as soon as they are found. Placeholder
 * shapes are grouped by their Placeholder and yielded afterwards, so each group's nodes come out
 * together.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Collections.Generic;
using MelmeTor.Model;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Properties;
using CalvaTia.Proofing.Rules.Abstract;

namespace CalvaTia.Proofing.Rules
{
	public partial class RuleWorkspace : RuleProcessor
	{
		public override IEnumerable<TreeNode> GetNodes(object input)
		{
			IPresentation presentation = input as IPresentation;
			SizeF slideSize = presentation.SlideSize;
			IEnumerable<IShape> shapes = presentation.SlideShapes;
			IEnumerable<IEnumerable<object>> results = PreProcessor.ExtractAndProcess(PreProcessor.Concat(GetTags()).ToArray(), shapes);
			MultiValueDictionary<IShape, IShape> placeholders = new MultiValueDictionary<IShape, IShape>();

			foreach (IEnumerable<object> items in results)
			{
				foreach (IShape shape in items.Cast<IShape>())
				{
					if (IsInternalShape(shape, slideSize))
						continue;

					// A placeholder shape is held back under its Placeholder key, and no node is
					// yielded for it yet.
					if (shape.ShapeType == MsoShapeType.msoPlaceholder && Utils.IsNotNull(shape.Placeholder))
					{
						placeholders.Add(shape.Placeholder, shape);
						continue;
					}

					yield return GetNode(shape, slideSize);
				}
			}

			foreach (IShape shape in placeholders.Keys)
			{
				List<IShape> items = new List<IShape>();

				// If the key shape is not internal, it comes first and internal members are
				// dropped. For example, a key with members A (internal) and B gives nodes for the
				// key and B. If the key is internal, every member is yielded, including internal
				// ones.
				if (!IsInternalShape(shape, slideSize))
				{
					items.Add(shape);
					items.AddRange(placeholders[shape].Where(s => !IsInternalShape(s, slideSize)));
				}
				else
					items.AddRange(placeholders[shape]);

				foreach (IShape item in items)
					yield return GetNode(item, slideSize);
			}
		}
	}
}
