/*
 * Pairs a CanExecute check with a factory for the callout model that goes with it.
 */
using MelmeTor.Model;

namespace CalvaTia.ExcelLink.Models
{
	public interface ITrigger
	{
		bool CanExecute();
		ModelBase CreateCallout();
	}
}
