/*
 * Picks an icon prefix from an email address and applies it across the ribbon. Run gets a prefix
 * from IconPrefixFromEmail, then UpdateIconPrefix swaps the IconPrefix configurator in the
 * container's Configurators. It then points both the Ribbon's IconLoader and the
 * StringToIconConverter singleton's loader at the new prefix, clearing their bitmap caches, and
 * tells every container component to refresh. The stored IconPrefix configurator is the state kept
 * between calls, and it lets a repeated prefix be ignored.
 */
namespace CalvaTia.Ribbon.Models {
    using System;

    using CalvaTia.Common;
    using CalvaTia.Common.UI.Converters;
    using CalvaTia.Configuration;
    using CalvaTia.Configuration.Configurators;

    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Configurators;
    using MelmeTor.Patterns;

    public class IconPrefixChanger : ModelBase {
        public IconPrefixChanger(Container container)
            : base(container) {
        }

        public virtual void Run(string email) {
            var prefix = IconPrefixFromEmail(email);

            if (prefix.IsNotNull()) {
                UpdateIconPrefix(prefix);
            }
        }

        public virtual string IconPrefixFromEmail(string email) {
            string resultPrefix = null;

            // The email is checked only when no Configuration component is registered; otherwise
            // the method returns null. An email that matches neither marker gives String.Empty,
            // not null.
            if (Container.ComponentByType<CalvaTia.Configuration.Configuration>().IsNull()) {
                if (email.Contains(ResourceFolderConstants.GetIconPrefixByEmail)) {
                    resultPrefix = ResourceFolderConstants.GetIconPrefixForEvvotix;
                } else if (email.Contains(ResourceFolderConstants.GetIconPrefixByEmail2)) {
                    resultPrefix = ResourceFolderConstants.GetIconPrefixForSpin;
                } else {
                    resultPrefix = String.Empty;
                }
            }

            return resultPrefix;
        }

        public virtual void UpdateIconPrefix(string prefix) {
            // ReplaceIconPrefix is evaluated first, so the configurator is swapped even when the
            // Ribbon has no IconLoader yet. Its false result for an unchanged prefix skips the
            // reload and the notification.
            if (ReplaceIconPrefix(prefix) && Container.ComponentByType<Ribbon>().IconLoader.IsNotNull()) {
                ResetIconLoader(prefix);
                NotifySelfChanged();
            }
        }

        public virtual bool ReplaceIconPrefix(string prefix) {
            Configurators configurators = Container.ComponentByType<Configurators>();
            if (IconPrefix.IsNotNull()) {
                if (IconPrefix.Prefix == prefix) {
                    return false;
                } else {
                    configurators.Remove(IconPrefix);
                }
            }

            IconPrefix = Container.Factory.Create<IconPrefix>(prefix);
            configurators.Add(IconPrefix);

            return true;
        }

        public virtual void ResetIconLoader(string prefix) {
            IconLoader iconLoader = Container.ComponentByType<Ribbon>().IconLoader 
                as IconLoader;
            iconLoader.Prefix = prefix;
            // Clearing the cache makes images fetched under the old prefix load again.
            iconLoader.Bitmaps.Clear();

            // StringToIconConverter용 IconLoader도 변경
            var styleIconLoader = Singleton<StringToIconConverter>.Instance.IconLoader;
            styleIconLoader.Prefix = prefix;
            styleIconLoader.Bitmaps.Clear();
        }

        public override void NotifySelfChanged() {
            foreach (Component component in Container.AllComponents()) {
                component.NotifySelfChanged();
            }
        }

        public CalvaTia.Configuration.Configurators.IconPrefix IconPrefix { get; private set; }
    }
}
