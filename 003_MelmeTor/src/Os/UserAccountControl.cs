/*
 * Tells whether the current Windows account is in the built-in Administrators role.
 */
using System.Security.Principal;

namespace MelmeTor.Os
{
    /// <summary>
    /// The user account's rights.
    /// </summary>
    public static class UserAccountControl
    {
        public static bool IsUserInAdminGroup()
        {
            // The identity holds the account's token, which is released once the role check
            // returns.
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
