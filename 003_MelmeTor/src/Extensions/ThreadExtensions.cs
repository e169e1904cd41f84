/*
 * Forces a thread's CurrentCulture to a fixed culture built without user overrides, so number and
 * date formatting on that thread don't follow the machine's settings.
 */
using System.Globalization;
using System.Threading;

namespace MelmeTor.Extensions
{
    public static class ThreadExtensions
    {
        public static void ForceCurrentCultureUS(this Thread thread)
        {
            var culture = new CultureInfo(0x0409, false); // 0x0409 = US English
            if (culture != null) thread.CurrentCulture = culture;
        }
    }
}
