using System.Collections.Generic;

namespace MelmeTor.Os.Registry
{
    /// <summary>
    /// Registry access by hive and key path (e.g. @"Software\Vendor\Product"). Reads of a missing
    /// key give empty results or the default; writes create the key.
    /// </summary>
    public interface IRegAccess
    {
        IEnumerable<string> GetSubKeys(RegRoot root, string path);
        IEnumerable<string> GetValueNames(RegRoot root, string path);
        /// <summary>
        /// Value name to value; empty when the key is missing.
        /// </summary>
        Dictionary<string, object> GetValues(RegRoot root, string path);
        T GetValue<T>(RegRoot root, string path, string name, T defaultValue);
        void SetValue(RegRoot root, string path, string name, object value);
        void DeleteValue(RegRoot root, string path, string name);
    }
}
