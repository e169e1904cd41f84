/*
 * Lazily walks one registry key's immediate subkeys, yielding each opened child with its root,
 * parent and name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace LordaVo
{
    public partial class Diagnostic
    {
        private static IEnumerable<Tuple<RegistryKey, RegistryKey, RegistryKey, string>> EnumRegKeys(RegistryKey rootKey, string subKeyName)
        {
            using (RegistryKey parentKey = rootKey.OpenSubKey(subKeyName))
            {
                // A missing path yields an empty sequence rather than throwing.
                if (parentKey == null)
                    yield break;
                foreach (string name in parentKey.GetSubKeyNames())
                {
                    using (RegistryKey childKey = parentKey.OpenSubKey(name))
                    {
                        // Both child and parent are disposed as iteration advances, so callers
                        // must use them before requesting the next item.
                        yield return Tuple.Create(rootKey, parentKey, childKey, name);
                    }
                }
            }
        }
    }
}
