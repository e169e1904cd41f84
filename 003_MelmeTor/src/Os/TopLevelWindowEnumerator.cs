/*
 * Collects the handles of visible top-level windows whose class name matches a filter.
 * EnumerateWindows sets the static Current to the calling instance, then runs EnumWindows on a
 * separate thread. That thread's static callback reads Current's filter settings and appends
 * matches to Current's Windows list. The caller waits up to a timeout, aborts the thread if it is
 * still running, and returns a copy of whatever was gathered. A static lock serializes
 * enumerations across all instances because Current is shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MelmeTor.Os
{
	public class TopLevelWindowEnumerator
	{
		#region Local filter variables
		/// <summary>
		/// Shared with the static callback, which has no other way to reach the instance; it is set
		/// only while an enumeration holds _lockToken.
		/// </summary>
		private static TopLevelWindowEnumerator Current;
		public String ClassNameFilter
		{ get; private set; }
		public String StartsWithClassNameFilter
		{ get; private set; }
		public String EndsWithClassNameFilter
		{ get; private set; }
		public FilterMode Mode
		{ get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// One filter feeds all three filter properties, so with mode Full it is an exact match,
		/// and passing Start or End through the next constructor reuses the same text as prefix or
		/// suffix.
		/// </summary>
		public TopLevelWindowEnumerator(String filter)
		{
			Mode = FilterMode.Full;
			ClassNameFilter = filter;
			StartsWithClassNameFilter = filter;
			EndsWithClassNameFilter = filter;
			Windows = new List<IntPtr>();
		}

		public TopLevelWindowEnumerator(String filter, FilterMode mode)
		{
			Mode = mode;
			ClassNameFilter = filter;
			StartsWithClassNameFilter = filter;
			EndsWithClassNameFilter = filter;
			Windows = new List<IntPtr>();
		}

		/// <summary>
		/// ClassNameFilter takes the start filter here, which only matters if Full is passed to the
		/// overload below.
		/// </summary>
		public TopLevelWindowEnumerator(String startsWithfilter, String endsWithFilter)
		{
			Mode = FilterMode.StartEnd;
			ClassNameFilter = startsWithfilter;
			StartsWithClassNameFilter = startsWithfilter;
			EndsWithClassNameFilter = endsWithFilter;
			Windows = new List<IntPtr>();
		}

		public TopLevelWindowEnumerator(String startsWithfilter, String endsWithFilter, FilterMode mode)
		{
			Mode = mode;
			ClassNameFilter = startsWithfilter;
			StartsWithClassNameFilter = startsWithfilter;
			EndsWithClassNameFilter = endsWithFilter;
			Windows = new List<IntPtr>();
		}
		#endregion
		#region Native
		[StructLayout(LayoutKind.Sequential)]
		private struct RECT
		{
			/// <summary>
			/// Legt die Linke X-Koordinate der Box fest
			/// </summary>
			public int Left;
			/// <summary>
			/// Legt die Obere Y-Koordinate der Box fest
			/// </summary>
			public int Top;
			/// <summary>
			/// Legt die Rechte X-Koordinate der Box fest
			/// </summary>
			public int Right;
			/// <summary>
			/// Legt die Untere Y-Koordinate der Box fest
			/// </summary>
			public int Bottom;
		}

		private delegate bool EnumDelegate(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "GetWindowRect",
		   SetLastError = true)]
		private static extern bool GetWindowRect(IntPtr hwnd, out RECT lpRect);

		[DllImport("user32.dll", EntryPoint = "GetWindowText",
			CharSet = CharSet.Unicode)]
		private static extern int GetWindowText(IntPtr hWnd,
		   StringBuilder lpWindowText, int nMaxCount);

		[DllImport("user32.dll", EntryPoint = "GetWindowTextLength",
			CharSet = CharSet.Unicode)]
		private static extern int GetWindowTextLength(IntPtr hWnd);


		[DllImport("user32.dll", EntryPoint = "EnumWindows")]
		private static extern bool EnumWindows(EnumDelegate lpEnumFunc,
		   IntPtr lParam);


		[DllImport("user32.dll")]
		private static extern bool IsWindowVisible(IntPtr hWnd);

		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern int GetClassName(IntPtr hwnd, StringBuilder lpClassName, int nMaxCount);
		#endregion

		public enum FilterMode : int
		{
			Full = 0,
			StartEnd = 1,
			Start = 2,
			End = 3
		}

		/// <summary>
		/// Gets the windows.
		/// </summary>
		/// <value>The windows.</value>
		private List<IntPtr> Windows
		{ get; set; }

		/// <summary>
		/// Enumerates the windows.
		/// </summary>
		/// <returns></returns>
		public virtual IEnumerable<IntPtr> EnumerateWindows(Int32 milliSecondsTimeout)
		{
			// Zero is accepted: Join then does not wait, and the result holds only what the thread
			// found before the check.
			if (milliSecondsTimeout < 0)
			{
				throw new ArgumentOutOfRangeException("Teapot.");
			}
			lock (_lockToken)
			{
				Windows.Clear();
				Current = this;
				var t = new Thread(new ThreadStart(Main));
				t.Start();
				// On timeout the thread is aborted and the partial list is returned.
				if (!t.Join(milliSecondsTimeout))
				{
					t.Abort();
				}
				// Still under the lock, so another enumeration's Current and Windows stay untouched.
				Current = null;
				// A copy is returned, so the next call's Clear does not affect it.
				return Windows.ToArray();
			}
		}

		/// <summary>
		/// Creates the window list.
		/// </summary>
		private void CreateWindowList()
		{
			EnumWindows(new EnumDelegate(EnumWinCallback), IntPtr.Zero);
		}

		/// <summary>
		/// Enums the win callback.
		/// </summary>
		/// <param name="hWnd">The h WND.</param>
		/// <param name="lParam">The l param.</param>
		/// <returns></returns>
		private static bool EnumWinCallback(IntPtr hWnd, IntPtr lParam)
		{
			var textLen = GetWindowTextLength(hWnd);

			if (textLen >= 0)
			{
				var titleBounder = new StringBuilder(textLen);

				// Class names longer than the 100-character buffer come back truncated, and a
				// window whose class name cannot be read (GetClassName returns 0) is skipped.
				var classNameBounder = new StringBuilder(100);
				if (GetClassName(hWnd, classNameBounder, classNameBounder.Capacity) != 0)
				{

					String className = classNameBounder.ToString();
					if (CheckVisibility(hWnd) && ClassNameFilterMatches(className, Current))
					{
						Current.Windows.Add(hWnd);
					}
				}
			}

			// Always true, so EnumWindows continues through every top-level window.
			return true;
		}


		/// <summary>
		/// Gets the filter match.
		/// </summary>
		/// <param name="className">The class name.</param>
		/// <param name="enumerator">The enumerator.</param>
		/// <returns></returns>
		private static bool ClassNameFilterMatches(String className, TopLevelWindowEnumerator enumerator)
		{
			
			// Full with a null or whitespace filter accepts every class; otherwise it compares
			// case-insensitively with the invariant culture. Start, End and StartEnd lowercase
			// both sides and treat a null filter as empty, which matches everything. For example,
			// start "abc" and end "_1" accept "AbcWin_1" through its lowered form "abcwin_1".
			switch(enumerator.Mode)
			{
				case FilterMode.Full:
					if (!String.IsNullOrWhiteSpace(Current.ClassNameFilter))
					{
						if(!Current.ClassNameFilter.Equals(className, StringComparison.InvariantCultureIgnoreCase))
						{ 
							return false;
						}
					}

					return true;
				case FilterMode.Start:
					String startsWith = enumerator.StartsWithClassNameFilter != null ? enumerator.StartsWithClassNameFilter.ToLower() : string.Empty;
					return className.ToLower().StartsWith(startsWith);
				case FilterMode.End:
					String endsWith = enumerator.EndsWithClassNameFilter != null ? enumerator.EndsWithClassNameFilter.ToLower() : string.Empty;
					return className.ToLower().EndsWith(endsWith);
				case FilterMode.StartEnd:
					String _startsWith = enumerator.StartsWithClassNameFilter != null ? enumerator.StartsWithClassNameFilter.ToLower() : string.Empty;
					String _endsWith = enumerator.EndsWithClassNameFilter != null ? enumerator.EndsWithClassNameFilter.ToLower() : string.Empty;
					String test = className.ToLower();
					return test.StartsWith(_startsWith) && test.EndsWith(_endsWith);
				default:
					// Reached only for a Mode value cast from an int outside 0 to 3.
					throw new IndexOutOfRangeException();
			}
		}


		/// <summary>
		/// Checks the visibility.
		/// </summary>
		/// <param name="wHandle">The w handle.</param>
		/// <returns></returns>
		private static Boolean CheckVisibility(IntPtr wHandle)
		{
			// A zero handle counts as visible; any other handle is checked with IsWindowVisible.
			return wHandle == IntPtr.Zero || IsWindowVisible(wHandle);
		}

		/// <summary>
		/// Main thread.
		/// </summary>
		private void Main()
		{
			// Runs on the worker thread started by EnumerateWindows, with exception handling left
			// to Execute.Call in the given mode.
			Execute.Call(CreateWindowList, Execute.Mode.NeverFailLogExceptions);
		}

		/// <summary>
		/// The lock token.
		/// </summary>
		private static object _lockToken = new object();
	}
}
