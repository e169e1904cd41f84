using System.Collections.Generic;

namespace MelmeTor.Os.Registry
{
    /// <summary>
    /// The base key of IRegAccessExtensions.QueryValues; same values as RegRoot.
    /// </summary>
    public enum RegistryKeyType
    {
        CurrentUser = RegRoot.HKEY_CURRENT_USER,
        LocalMachine = RegRoot.HKEY_LOCAL_MACHINE,
    }

    /// <summary>
    /// IRegAccess calls with a RegistryKeyType: passed on with the matching RegRoot.
    /// </summary>
    public static partial class IRegAccessExtensions
    {
        public static RegRoot ToRegRoot(this RegistryKeyType keyType)
        {
            return (RegRoot)keyType;
        }

        public static IEnumerable<string> GetSubKeys(this IRegAccess regAccess, RegistryKeyType baseKey, string path)
        {
            return regAccess.GetSubKeys(baseKey.ToRegRoot(), path);
        }

        public static Dictionary<string, object> GetValues(this IRegAccess regAccess, RegistryKeyType baseKey, string path)
        {
            return regAccess.GetValues(baseKey.ToRegRoot(), path);
        }

        /// <summary>
        /// default(T) when the key or value is missing.
        /// </summary>
        public static T GetValue<T>(this IRegAccess regAccess, RegistryKeyType baseKey, string path, string name)
        {
            return regAccess.GetValue(baseKey.ToRegRoot(), path, name, default(T));
        }
    }
}
