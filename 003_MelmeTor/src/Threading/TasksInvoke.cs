using System;
using MelmeTor.Model;

namespace MelmeTor.Threading
{
	public partial class Tasks
	{
		public partial class Invoke
		{
			/// <summary>
			/// For an action that does not need the task it runs in.
			/// </summary>
			public Invoke(Container container, Action action, Execute.Mode mode)
				: this(container, task => action(), mode)
			{
			}
		}
	}
}
