/*
 * One type-to-template pair for GenericDataTemplateSelector; instances of subclasses also match.
 */
using System;
using System.Windows;

using MelmeTor;

namespace CalvaTia.Common.UI
{
	public class GenericDataTemplateSelectorItem
	{
		#region Public Properties
		public Type Type { get; set; }

		public DataTemplate Template { get; set; }
		#endregion Public Properties
	}
}
