using System;

namespace CalvaTia.Library.Jobs
{
	public interface IExceptionHandler
	{
		/// <summary>
		/// Returns true when the exception was dealt with; false leaves it to the caller.
		/// </summary>
		bool Handle(Exception ex);
	}
}
