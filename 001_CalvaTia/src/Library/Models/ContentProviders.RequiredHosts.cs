/*
 * Lists the presentation host placeholders the content providers require: two are always listed,
 * and a third is added only when SVG support is on.
 */
using System.Collections.Generic;
using CalvaTia.Properties;
using CalvaTia.Settings.Models;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using static CalvaTia.Settings.Settings;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Library.Models
{
    public partial class ContentProviders : TreeNode
    {
        public IEnumerable<string> GetRequiredPresentationHosts()
        {
            yield return "{ContentProviderDesignCenterUrl}";
            yield return "{ContentProviderDesignCenterSearch}";
            if (HasSvgSupport)
                yield return "{ContentProviderNounProjectAPI}";
        }
    }
}
