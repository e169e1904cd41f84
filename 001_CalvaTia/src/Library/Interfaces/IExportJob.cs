/*
 * One export step: Run produces an index entry, and RunMightTakeVeryLong flags slow runs in
 * advance.
 */
using CalvaTia.Library.Index;

namespace CalvaTia.Library.Interfaces
{
	public interface IExportJob 
	{
		bool RunMightTakeVeryLong();
		IndexEntry Run();
	}
}
