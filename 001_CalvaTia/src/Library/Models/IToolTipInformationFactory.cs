/*
 * Builds the tooltip annotations for one library item as an observable collection.
 */
using System.Collections.ObjectModel;
using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
	public interface IToolTipInformationFactory
	{
		ObservableCollection<Annotation> Create(LibraryItem item);
	}
}
