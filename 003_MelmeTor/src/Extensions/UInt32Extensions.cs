/*
 * Bit-mask test: true when value and flag share any set bit, e.g. 6 and 3.
 */
namespace MelmeTor.Extensions
{
    public static class UInt32Extensions
    {
        #region IsAnyFlagSet

        public static bool IsAnyFlagSet(this uint value, uint flag)
        {
            return ((value & flag) != 0);
        }

        #endregion        
    }
}
