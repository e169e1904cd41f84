using System;

namespace MelmeTor.Extensions
{
    public static class ActionExtensions
    {
        /// <summary>
        /// The returned action runs this one and logs its exceptions instead of passing them on.
        /// </summary>
        public static Action WrapInTryCatch(this Action action)
        {
            return () => Execute.Call(action, Execute.Mode.NeverFailLogExceptions);
        }
    }
}
