/*
 * Installer helpers that recognise the default template part by name and switch PowerPoint's
 * Backstage view through a per-user registry value.
 */
using MelmeTor.Os.Registry;
using MelmeTor.Application.Deployment;

namespace CalvaTia.Library.Models
{
    public static class InstallerExtensions
    {
        public static readonly string DEFAULT_TEMPLATE = "CalvaTia_Default";
        public static readonly string DEFAULT_TEMPLATE_2016 = "CalvaTia_Default_2016";

        public static bool IsDefaultTemplate(this PartPath part)
        {
            // An exact, case-sensitive match on DEFAULT_TEMPLATE only; the 2016 name does not
            // match.
            return part.Name == DEFAULT_TEMPLATE;
        }

        public static void SetBackstageInRegistry(IRegAccess regAccess, Version version, bool set)
        {
            // Older versions are left untouched. Version 16.0 writes BackstageOff under
            // Software\Microsoft\Office\16.0\PowerPoint\Options\NewUI, as 1 when set and 0
            // otherwise.
            if (version >= PPTVersions.VERSION_2013)
            {
                regAccess.SetValue(RegRoot.CurrUser,
                             @"Software\Microsoft\Office\" + version.Major + "." + version.Minor +
                             @"\PowerPoint\Options\NewUI",
                             "BackstageOff", set ? 1 : 0);
            }
        }
    }
}
