/*
 * Holds an annotation's title, description and tooltip as LocalizedText values and raises a change
 * notification carrying the old and new value whenever one of them is set to a different value.
 * The string constructor wraps non-empty text in UnlocalizedText and maps null or empty text to
 * LocalizedText.Empty. Two annotations are equal when all three texts match, and the hash code
 * combines the same three texts.
 */
using System;
using MelmeTor.Application.Localization;

namespace MelmeTor.Model
{
    public class Annotation : ModelBase, IEquatable<Annotation>
    {
        public Annotation()
        {
        }

        /// <summary>
        /// Only Title and Description are set here, so ToolTip stays at its default until assigned.
        /// </summary>
        public Annotation(string title, string description)
        {
            Title = string.IsNullOrEmpty(title) ? LocalizedText.Empty : new UnlocalizedText(title);
            Description = string.IsNullOrEmpty(description) ? LocalizedText.Empty : new UnlocalizedText(description);
        }

        public LocalizedText Title
        {
            get
            {
                return title;
            }
            set
            {
                // An unchanged assignment returns early, so listeners are notified only of real
                // changes.
                if(title != value)
                {
                    var oldValue = title;
                    title = value;
                    InternalNotifyPropertyChanged("Title", oldValue, title);
                }
            }
        }

        public LocalizedText Description
        {
            get
            {
                return description;
            }
            set
            {
                if(description != value)
                {
                    var oldValue = description;
                    description = value;
                    InternalNotifyPropertyChanged("Description", oldValue, description);
                }
            }
        }

        public LocalizedText ToolTip
        {
            get
            {
                return toolTip;
            }
            set
            {
                if(toolTip != value)
                {
                    var oldValue = toolTip;
                    toolTip = value;
                    InternalNotifyPropertyChanged("ToolTip", oldValue, toolTip);
                }
            }
        }

        #region IEquatable
        public override bool Equals(object obj)
        {
            // Any object that is not an Annotation becomes null through the as cast and so fails
            // the IsNotNull check in the typed overload.
            return Equals(obj as Annotation);
        }

        public bool Equals(Annotation other)
        {
            return Utils.IsNotNull(other)
                && Utils.AreEqual(Title, other.Title)
                && Utils.AreEqual(Description, other.Description)
                && Utils.AreEqual(ToolTip, other.ToolTip);
        }

        public override int GetHashCode()
        {
            // XOR of the three text hashes uses the same members as Equals, so equal annotations
            // produce equal hash codes.
            return Title.SafeGetHashCode() ^ Description.SafeGetHashCode() ^ ToolTip.SafeGetHashCode();
        }
        #endregion

        #region Members
        private LocalizedText title;
        private LocalizedText description;
        private LocalizedText toolTip;
        #endregion
    }
}
