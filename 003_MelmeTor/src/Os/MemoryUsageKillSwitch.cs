using System;
using System.Diagnostics;
using System.Threading;
using MelmeTor.Logging;

namespace MelmeTor.Os
{
	/// <summary>
	/// Ends the current process once its private memory exceeds a limit. Meant for helper
	/// processes, where a leak must not grow without bound; the watch runs while this object is
	/// referenced.
	/// </summary>
	public class MemoryUsageKillSwitch
	{
		public const long MaxPrivateBytes = 512L * 1024 * 1024;
		public static readonly TimeSpan CheckInterval = TimeSpan.FromMinutes(1);

		private readonly Timer _timer;

		public MemoryUsageKillSwitch()
		{
			_timer = new Timer(_ => Check(), null, CheckInterval, CheckInterval);
		}

		private void Check()
		{
			try
			{
				using (var process = Process.GetCurrentProcess())
				{
					var used = process.PrivateMemorySize64;
					if (used > MaxPrivateBytes)
					{
						Logger.Debug("MemoryUsageKillSwitch: {0} bytes in use, limit {1}: ending process", used, MaxPrivateBytes);
						process.Kill();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}
	}
}
