/*
 * Finds the install path of a PowerPoint add-in whose registry key name matches a wildcard
 * pattern. The constructor turns the pattern into a regex. Locate then walks PowerPoint versions
 * newest first, both registry roots, and the plain and options\ Addins keys. It returns the path
 * value of the first subkey the regex matches, or an empty string if nothing matches.
 */
using System.Linq;
using System.Text.RegularExpressions;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Application.Deployment;
using MelmeTor.Os.Registry;

namespace CalvaTia.Configuration.Models
{
    public class PpamLocator
    {
        private Container container;
        private IRegAccess regAccess;
        private Regex regex;

        public PpamLocator(Container container, string pattern, IRegAccess regAccess)
        {
            this.Container = container;
            this.RegAccess = regAccess;
            // The pattern is converted from wildcard syntax before the regex is built, so a null
            // pattern fails here rather than in Locate.
            this.Regex = new Regex(pattern.WildcardsToRegex());
        }

        public string Locate()
        {
            // The loop order decides which entry wins when several keys match: newer versions
            // before older ones, the Read root before Write, and plain Addins before
            // options\Addins.
            foreach (Version version in PPTVersions.ALL_VERSIONS.Reverse())
            {
                foreach (RegRoot root in new[] { RegRoot.Read, RegRoot.Write })
                {
                    foreach (string branch in new[] { string.Empty, @"options\" })
                    {
                        // For example, with branch options\ and version 16.0 this gives
                        // Software\Microsoft\Office\16.0\PowerPoint\options\Addins.
                        string addinKeyPath = string.Format(@"Software\Microsoft\Office\{1}.{2}\PowerPoint\{0}Addins", branch, version.Major, version.Minor);
                        foreach (string subKeyAddinName in this.RegAccess.GetSubKeys(root, addinKeyPath))
                        {
                            if (this.Regex.IsMatch(subKeyAddinName))
                            {
                                string valueCustomCommandPath = addinKeyPath + @"\" + subKeyAddinName;
                                // This returns on the first matching key even if that key has no
                                // path value. The empty default then comes back, and no later key
                                // is tried.
                                return this.RegAccess.GetValue<string>(root, valueCustomCommandPath, "path", string.Empty);
                            }
                        }
                    }
                }
            }

            return string.Empty;
        }

        public Container Container
        {
            get { return this.container; }
            set { this.container = value; }
        }

        public IRegAccess RegAccess
        {
            get { return this.regAccess; }
            set { this.regAccess = value; }
        }

        public Regex Regex
        {
            get { return this.regex; }
            set { this.regex = value; }
        }
    }
}
