using System;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Localization
{
    /// <summary>
    /// A text known by its id and looked up in the LocalizationDatabase each time it is shown,
    /// so it follows the current language. Where the current language has no text for the id,
    /// the English text is shown, and where English has none either, the id itself.
    /// </summary>
    public class LocalizedText : IEquatable<LocalizedText>, IComparable<LocalizedText>
    {
        public static readonly LocalizedText Empty = new LocalizedText(string.Empty);

        public LocalizedText() : this(string.Empty)
        {
        }

        public LocalizedText(string id)
        {
            Id = id ?? string.Empty;
        }

        /// <summary>
        /// A text known by a number: its id is the number's digits.
        /// </summary>
        public LocalizedText(int id) : this(id.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
        }

        public string Id { get; private set; }

        /// <summary>
        /// The id, under the name some callers use.
        /// </summary>
        public string Key
        {
            get { return Id; }
        }

        /// <summary>
        /// True for null and for a text that shows as the empty string.
        /// </summary>
        public static bool IsNullOrEmpty(LocalizedText text)
        {
            return text == null || string.IsNullOrEmpty(text.ToString());
        }

        /// <summary>
        /// Records the id in the database's Warnings when no text for it exists in the current
        /// language.
        /// </summary>
        public virtual void Validate()
        {
            var database = Singleton<LocalizationDatabase>.Instance;
            if (Id.Length > 0 && !database.HasText(Id))
            {
                lock (database.Warnings)
                {
                    database.Warnings.Add(Id);
                }
            }
        }

        public override string ToString()
        {
            return Id.Length == 0 ? string.Empty : Singleton<LocalizationDatabase>.Instance.GetText(Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LocalizedText);
        }

        /// <summary>
        /// Equal when of the same type, with the same id and the same shown text.
        /// </summary>
        public bool Equals(LocalizedText other)
        {
            return !ReferenceEquals(other, null)
                && (ReferenceEquals(this, other)
                    || (GetType() == other.GetType() && Id == other.Id && ToString() == other.ToString()));
        }

        /// <summary>
        /// Orders by the shown text in the current culture; null comes first.
        /// </summary>
        public int CompareTo(LocalizedText other)
        {
            return ReferenceEquals(other, null) ? 1 : string.Compare(ToString(), other.ToString(), StringComparison.CurrentCulture);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(LocalizedText a, LocalizedText b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(LocalizedText a, LocalizedText b)
        {
            return !(a == b);
        }
    }
}
