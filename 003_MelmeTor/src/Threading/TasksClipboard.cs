using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Os;

namespace MelmeTor.Threading
{
	public partial class Tasks
	{
		/// <summary>
		/// Texts kept by SaveClipboard, the latest on top, until RestoreClipboard puts them back.
		/// </summary>
		private static readonly Stack<ClipboardTextRestorer> SavedClipboards = new Stack<ClipboardTextRestorer>();

		/// <summary>
		/// Keeps the clipboard's text, so that copy and paste steps can use the clipboard before
		/// RestoreClipboard puts the text back.
		/// </summary>
		public class SaveClipboard : TaskBase
		{
			public SaveClipboard(Container container) : base(container)
			{
			}

			public override bool Process()
			{
				lock (SavedClipboards)
					SavedClipboards.Push(new ClipboardTextRestorer());
				return false;
			}
		}

		/// <summary>
		/// Puts back the text of the latest SaveClipboard; without one it does nothing.
		/// </summary>
		public class RestoreClipboard : TaskBase
		{
			public RestoreClipboard(Container container) : base(container)
			{
			}

			public override bool Process()
			{
				ClipboardTextRestorer saved = null;
				lock (SavedClipboards)
				{
					if (SavedClipboards.Count > 0)
						saved = SavedClipboards.Pop();
				}
				if (saved != null)
					saved.Dispose();
				return false;
			}
		}
	}
}
