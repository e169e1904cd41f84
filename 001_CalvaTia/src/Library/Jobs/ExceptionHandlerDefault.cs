/*
 * Treats access-denied exceptions, over-long path exceptions and IOExceptions carrying one of four
 * listed error codes as handled, tracing them to the debug log. Any other exception returns false.
 */
using System;
using System.IO;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Library.Jobs
{
	public class ExceptionHandlerDefault : Base, IExceptionHandler
	{
		public ExceptionHandlerDefault(Container container) : base(container)
		{
		}

		public virtual bool Handle(Exception ex)
		{
			bool result =
				ex is UnauthorizedAccessException ||
				ex is PathTooLongException ||
				(ex is IOException && (ex.IsError(64) || ex.IsError(53) || ex.IsError(3) || ex.IsError(58)));

			if (result)
			{
				ex.TraceToDebugLog();
			}
			return result;
		}
	}
}
