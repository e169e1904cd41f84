/*
 * Searches the current user's Office registry keys for a signed-in identity's address: version
 * subkeys are sorted by VersionNumber, each version's Identities subkeys are read in registry
 * order, and the first non-empty EmailAddress wins. Each key is disposed before the search moves
 * on, and any exception is logged and yields null.
 */
using System;
using System.Linq;

namespace MelmeTor.Os
{
    /// <summary>
    /// Guesses the e-mail address of the current user from the identities Office has signed in
    /// with (HKCU\Software\Microsoft\Office\*\Common\Identity\Identities\*\EmailAddress).
    /// </summary>
    public class UserEmail
    {
        public static readonly string OFFICE_KEY = @"Software\Microsoft\Office";

        /// <summary>
        /// The first address found, newest Office version first; null when there is none or the
        /// registry cannot be read.
        /// </summary>
        public virtual string GetUserEmail()
        {
            try
            {
                using (var office = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(OFFICE_KEY))
                {
                    if (office == null)
                        return null;

                    // For example "16.0" (16) comes before "15.0" (15), and a name that is not a
                    // number (-1) comes after both.
                    foreach (var version in office.GetSubKeyNames().OrderByDescending(VersionNumber))
                    {
                        using (var identities = office.OpenSubKey(version + @"\Common\Identity\Identities"))
                        {
                            if (identities == null)
                                continue;
                            foreach (var id in identities.GetSubKeyNames())
                            {
                                using (var identity = identities.OpenSubKey(id))
                                {
                                    // A value stored as a non-string kind fails the "as string"
                                    // cast, so that identity is skipped like a missing one.
                                    var email = identity == null ? null : identity.GetValue("EmailAddress") as string;
                                    if (!string.IsNullOrEmpty(email))
                                        return email;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Logger.LogException(ex);
            }
            return null;
        }

        private static double VersionNumber(string name)
        {
            double value;
            // Invariant culture makes "16.0" parse as 16 even where the decimal separator is a
            // comma.
            return double.TryParse(name, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : -1;
        }
    }
}
