/*
 * Supplies no tooltip rows, for items that need an empty tooltip.
 */
using System.Collections.ObjectModel;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Application.Localization;

using CalvaTia.Common.UI.Converters;
using CalvaTia.Library.UI;



namespace CalvaTia.Library.Models
{
	public class ToolTipInformationFactoryEmpty : IToolTipInformationFactory
	{
		// ==================== ==================== ==================== ==================== ==================== 
		public ObservableCollection<Annotation> Create(LibraryItem item)
		{
			// A new collection is returned on every call, so a caller that adds rows does not
			// affect other tooltips.
			return new ObservableCollection<Annotation>();
		}
	}
}
