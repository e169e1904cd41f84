/*
 * Keeps the add-in's LoadBehavior registry value for the current user at 3. Init schedules the
 * check through Execute.Call. The check rewrites the value to 3 when it exists but holds anything
 * else. Registry access goes through IRegAccess, so a substitute can be passed to the second
 * constructor.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using MelmeTor.Os.Registry;
using MelmeTor.Model;
using MelmeTor;

namespace CalvaTia
{
    public class AutoStart : Component
    {
        private IRegAccess regAccess;

        public AutoStart(Container container) : this(container, new RegAccess())
        {
        }

        public AutoStart(Container container, IRegAccess regAccess) : base(container)
        {
            RegAccess = regAccess;
        }

        public override void Init()
        {
            base.Init();
            MelmeTor.Execute.Call(StartupRegKey, Execute.Mode.BACKGROUND_THEN_FOREGROUND);
        }

        public static readonly string REG_PATH = @"SOFTWARE\Microsoft\Office\Powerpoint\Addins\examplevendor.slideaddin";
        public static readonly string REG_NAME = "LoadBehavior";

        public IRegAccess RegAccess
        {
            get { return regAccess; }
            set { regAccess = value; }
        }

        private void StartupRegKey()
        {
            // -1 is the default returned when the value is missing. A missing value is therefore
            // left absent rather than created, and a value of 3 is left as it is.
            int keyValue = RegAccess.GetValue<int>(RegRoot.HKEY_CURRENT_USER, REG_PATH, REG_NAME, -1);

            if (keyValue != -1 && keyValue != 3)
            {
                Logger.Debug("Reenabling addin after major action in {0}", GetType().Name);
                RegAccess.SetValue(RegRoot.HKEY_CURRENT_USER, REG_PATH, REG_NAME, 3);
            }
        }
    }
}
