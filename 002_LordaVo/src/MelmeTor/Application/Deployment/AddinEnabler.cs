/*
 * Repairs Office registry settings that keep the add-in from loading, through an IRegAccess so
 * that a different registry access can be supplied. Run first corrects the add-in's LoadBehavior
 * and then deletes binary values that mention the add-in name. It does this under the current-user
 * root first and then under the local-machine root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelmeTor.Os.Registry;

namespace MelmeTor.Application.Deployment
{
    public partial class AddinEnabler
    {
        private IRegAccess _regAccess;

        public static readonly string REG_PATH_OFFICE = @"software\microsoft\office";

        public static readonly string ADDIN_NAME = "CalvaTia";

        public static readonly string REG_LOAD_BEHAVIOR_KEY = "LoadBehavior";

        public const int REG_LOAD_BEHAVIOR_VALUE_AUTOSTART = 3;

        public AddinEnabler()
            : this(new RegAccess())
        {

        }

        /// <summary>
        /// The parameterless constructor passes a RegAccess; this one accepts any IRegAccess
        /// implementation.
        /// </summary>
        public AddinEnabler(IRegAccess regAccess)
        {
            RegAccess = regAccess;
        }

        public virtual void Run()
        {
            RepairLoadBehavior(RegRoot.CurrentUser);
            RepairResiliency(RegRoot.CurrentUser);
            RepairLoadBehavior(RegRoot.LocalMachine);
            RepairResiliency(RegRoot.LocalMachine);
        }

        public void RepairLoadBehavior(RegRoot root)
        {
            // Only an existing LoadBehavior value is corrected; when the value is missing nothing
            // is written, so this never creates the add-in entry.
            string addinKey = String.Format(@"{0}\{1}", REG_PATH_OFFICE, ADDIN_NAME);
            Dictionary<string, object> values = RegAccess.GetValues(root, addinKey);
            object o;
            if (values.TryGetValue(REG_LOAD_BEHAVIOR_KEY, out o))
            {
                // Example: a stored 2 is rewritten to 3, while a stored 3 is left as it is.
                if (Convert.ToInt32(o) != REG_LOAD_BEHAVIOR_VALUE_AUTOSTART)
                {
                    RegAccess.SetValue(root, addinKey, REG_LOAD_BEHAVIOR_KEY, REG_LOAD_BEHAVIOR_VALUE_AUTOSTART);
                }
            }
        }

        public void RepairResiliency(RegRoot root)
        {
            // Only subkeys of the Office path for which Version returns non-zero are scanned.
            IEnumerable<string> subkeys = RegAccess.GetSubKeys(root, REG_PATH_OFFICE).Where(k => Version(k) != 0);
            foreach (string subkey in subkeys)
            {
                string fullSubkeyPath = String.Format(@"{0}\{1}", REG_PATH_OFFICE, subkey);

                Dictionary<string, object> valuesOfSubkey = RegAccess.GetValues(root, fullSubkeyPath);

                // Each binary value is decoded as UTF-16, and both sides are lower-cased so the
                // match ignores case. Every value whose text contains the add-in name is then
                // deleted from that subkey.
                IEnumerable<string> disabledItemKeys = valuesOfSubkey.Where(k => k.Value is byte[]).
                    Where(k => Encoding.Unicode.GetString((byte[])k.Value, 0, ((byte[])k.Value).Length).ToLowerInvariant().Contains(ADDIN_NAME.ToLowerInvariant())).Select(k => k.Key);

                foreach (var disabledItem in disabledItemKeys)
                {
                    RegAccess.DeleteValue(root, fullSubkeyPath, disabledItem);
                }
            }
        }

        public IRegAccess RegAccess
        {
            get { return _regAccess; }
            set { _regAccess = value; }
        }
    }
}
