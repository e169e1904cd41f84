using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;

namespace MelmeTor.Os.Registry
{
    /// <summary>
    /// IRegAccess over Microsoft.Win32.Registry (under Mono its file-backed registry). The value
    /// kind is taken from the value: int DWORD, long QWORD, string[] multi-string, byte[] binary,
    /// anything else its text.
    /// </summary>
    public class RegAccess : IRegAccess
    {
        public static RegistryKey BaseKey(RegRoot root)
        {
            return root == RegRoot.HKEY_LOCAL_MACHINE ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser;
        }

        public IEnumerable<string> GetSubKeys(RegRoot root, string path)
        {
            using (var key = BaseKey(root).OpenSubKey(path))
                return key == null ? new string[0] : key.GetSubKeyNames();
        }

        public IEnumerable<string> GetValueNames(RegRoot root, string path)
        {
            using (var key = BaseKey(root).OpenSubKey(path))
                return key == null ? new string[0] : key.GetValueNames();
        }

        public Dictionary<string, object> GetValues(RegRoot root, string path)
        {
            using (var key = BaseKey(root).OpenSubKey(path))
            {
                if (key == null)
                    return new Dictionary<string, object>();
                // A value deleted meanwhile reads as null and is left out.
                return key.GetValueNames()
                          .Select(name => new KeyValuePair<string, object>(name, key.GetValue(name)))
                          .Where(pair => pair.Value != null)
                          .ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }

        /// <summary>
        /// The stored value when it is a T or converts to one (a DWORD read as string, "1" read as
        /// int); otherwise, and when missing, the default.
        /// </summary>
        public T GetValue<T>(RegRoot root, string path, string name, T defaultValue)
        {
            object value;
            using (var key = BaseKey(root).OpenSubKey(path))
                value = key == null ? null : key.GetValue(name);

            if (value == null)
                return defaultValue;
            if (value is T)
                return (T)value;
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return defaultValue;
            }
        }

        public void SetValue(RegRoot root, string path, string name, object value)
        {
            ThrowUtils.ThrowIfArgNull(value, "value");
            using (var key = BaseKey(root).CreateSubKey(path))
            {
                if (value is long)
                    key.SetValue(name, value, RegistryValueKind.QWord);
                else
                    key.SetValue(name, value);
            }
        }

        /// <summary>
        /// A missing key or value is no error.
        /// </summary>
        public void DeleteValue(RegRoot root, string path, string name)
        {
            using (var key = BaseKey(root).OpenSubKey(path, true))
                if (key != null)
                    key.DeleteValue(name, false);
        }
    }
}
