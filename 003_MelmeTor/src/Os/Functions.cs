using System.Runtime.InteropServices;

namespace MelmeTor.Os
{
	public static class Functions
	{
		[DllImport("user32.dll")]
		private static extern short GetKeyState(int nVirtKey);

		/// <summary>
		/// True while the key is held down: the high bit of GetKeyState is set.
		/// </summary>
		public static bool IsKeyDown(System.Windows.Forms.Keys key)
		{
			return (GetKeyState((int)key) & 0x8000) != 0;
		}
	}
}
