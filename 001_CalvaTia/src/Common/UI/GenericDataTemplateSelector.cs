/*
 * Chooses a DataTemplate by the runtime type of the item, from a list of type and template pairs
 * that XAML can fill directly as element content.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using MelmeTor;

namespace CalvaTia.Common.UI
{
	[ContentProperty("SelectorItems")]
	public class GenericDataTemplateSelector : DataTemplateSelector
	{
		#region Public Constructors
		public GenericDataTemplateSelector()
		{
			SelectorItems = new List<GenericDataTemplateSelectorItem>();
		}
		#endregion Public Constructors

		#region Public Methods
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
		    if (item.IsNull()) return null;
            
            // The first entry whose Type the item is an instance of wins, so derived types must
            // come before their base types. No match gives null.
            return SelectorItems.FirstOrDefault(_ => _.Type.IsInstanceOfType(item)).IfNotNull(_ => _.Template);
		}
		#endregion Public Methods

		#region Public Properties
		public List<GenericDataTemplateSelectorItem> SelectorItems { get; set; }
		#endregion Public Properties
	}
}
