/*
 * Represents one content provider as a tree node attached to a container. It keeps the provider
 * type, a localized title derived from that type, and a stored boolean preference that says
 * whether the provider is enabled. Equality compares the type, the title and the preference's
 * current value.
 */
using System;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
    public partial class ContentProvider : TreeNode, IEquatable<ContentProvider>
    {
        private ContentProviderType type;
        private LocalizedText title;
        private DocObj<bool> isEnabled;
        public static float DefaultItemHeight = 256;
        public static float DefaultItemWidth = 256;
        /// <summary>
        /// Title must be assigned before IsEnabled, because the preference key reads Title.Id. For
        /// a provider value Foo, the title key is ContentProvider_Foo, and the preference starts as
        /// true.
        /// </summary>
        public ContentProvider(Container container, ContentProviderType provider) : base(container)
        {
            Type = provider;
            Title = new LocalizedText(string.Format("{0}_{1}", "ContentProvider", provider));
            IsEnabled = DocFactory.CreatePref<bool>(container, string.Format("{0}_{1}", Title.Id, "IsEnabled"), true);
        }

        public ContentProviderType Type
        {
            get { return type; }
            set { type = value; }
        }

        public LocalizedText Title
        {
            get { return title; }
            set { title = value; }
        }

        public DocObj<bool> IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public override string ToString()
        {
            return Title.ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ContentProvider);
        }

        public bool Equals(ContentProvider other)
        {
            // IsEnabled is compared by its current Value, so whether two providers are equal can
            // change when either preference is toggled.
            return Utils.IsNotNull(other)
                && Utils.AreEqual(Type, other.Type)
                && Utils.AreEqual(Title, other.Title)
                && Utils.AreEqual(IsEnabled.Value, other.IsEnabled.Value);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ Utils.SafeGetHashCode(Type)
                ^ Utils.SafeGetHashCode(Title)
                ^ Utils.SafeGetHashCode(IsEnabled.Value);
        }
    }
}
