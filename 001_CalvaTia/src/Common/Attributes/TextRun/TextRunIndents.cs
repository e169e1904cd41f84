namespace CalvaTia.Common.Attributes.TextRun
{
    using System.Collections.Generic;

    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Attributes.EqualityComparer;
    using CalvaTia.Common.Converters;
    using CalvaTia.Common.Models;

    using MelmeTor;
    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Math;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run indents.
    /// </summary>
    public class TextRunIndents : BaseAttributeTextRun
    {
        #region Fields

        /// <summary>
        /// When true, indents are compared and applied in proportion to font size instead of as
        /// absolute values.
        /// </summary>
        private bool _relativeToFont;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TextRunIndents" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunIndents([NotNull] Container container)
            : this(container, false)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="TextRunIndents" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="relativeToFont">if set to <c>true</c> [relative to font].</param>
        public TextRunIndents([NotNull] Container container, bool relativeToFont)
            : base(container, typeof(FontFormat))
        {
            // The comparer holds a reference back to this instance, so later changes to
            // RelativeToFont affect comparisons that are already set up.
            ValueEqualityComparerEquals = new AdapterEqualityComparer<FontFormat>(new Comparer(this));
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            GroupDescriptionConverter = Singleton<ConverterGroupNode>.Instance;
            // Shows indents as "F:<left> L:<first line>", rounded to whole numbers.
            ValueToVisualConverter = Singleton<VisualConverter>.Instance;
            RelativeToFont = relativeToFont;
        }

        #endregion

        #region Public Properties

        /// <summary>Gets or sets a value indicating whether [relative to font].</summary>
        /// <value><c>true</c> if [relative to font]; otherwise, <c>false</c>.</value>
        public bool RelativeToFont
        {
            get
            {
                return _relativeToFont;
            }
            set
            {
                _relativeToFont = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Get attribute value for a group of <see cref="TextRun" />s.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>The attribute value for group of <see cref="TextRun" />s.</returns>
        public override object Get(TextRun textRun)
        {
            return textRun.DataC<FontFormat>();
        }

        /// <summary>
        ///     Set attribute value for group of <see cref="TextRun" />s.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <param name="p">The Set attribute value.</param>
        public override void Set(TextRun textRun, object p)
        {
            // The indents are recomputed for the target run's own font size before they are
            // written.
            var indents = GetIndents(textRun, p);
            textRun.TextFrame.SetIndents(textRun.Range, indents);
        }

        #endregion

        #region Methods

        private Indents GetIndents(TextRun textRun, object p)
        {
            var fontFormat = p as FontFormat;
            // p must be a FontFormat. Any other value gives null here and throws on access.
            Indents indents = fontFormat.Indents;
            if (RelativeToFont)
            {
                // The factor is target size divided by reference size. For example, a 10pt
                // reference with left indent 20 applied to a 15pt run gives factor 1.5 and indent
                // 30. A reference size of 0 gives an infinite factor.
                float indentFactor = (Get(textRun) as FontFormat).Size / fontFormat.Size;
                indents = Indents.Scale(indents, indentFactor);
            }
            return indents;
        }

        #endregion

        /// <summary>
        ///     Text run indents comparer.
        /// </summary>
        /// <seealso cref="IEqualityComparer{T}" />
        public class Comparer : IEqualityComparer<FontFormat>
        {
            #region Fields

            private TextRunIndents _parent;

            #endregion

            #region Constructors and Destructors

            /// <summary>
            ///     Initializes a new instance of the <see cref="Comparer" /> class.
            /// </summary>
            /// <param name="parent">The parent.</param>
            public Comparer(TextRunIndents parent)
            {
                Parent = parent;
            }

            #endregion

            #region Properties

            /// <summary>
            /// Gets or sets the parent.
            /// </summary>
            /// <value>The parent.</value>
            public TextRunIndents Parent
            {
                get
                {
                    return _parent;
                }
                set
                {
                    _parent = value;
                }
            }

            #endregion

            #region Implementation of IEqualityComparer<in FontFormat>

            /// <returns>
            ///     true if the specified objects are equal; otherwise, false.
            /// </returns>
            /// <param name="x">The first object of type <paramref name="T" /> to compare.</param>
            /// <param name="y">The second object of type <paramref name="T" /> to compare.</param>
            public bool Equals(FontFormat x, FontFormat y)
            {
                // Indent levels must match before any indent distances are compared.
                if (x.Indent != y.Indent)
                {
                    return false;
                }

                if (Parent.RelativeToFont)
                {
                    // Each side's indents are divided by its own font size. For example, 20 at
                    // 10pt and 30 at 15pt both become 2, so they are equal.
                    return Utils.AreEqual(Indents.Scale(x.Indents, 1f / x.Size), Indents.Scale(y.Indents, 1f / y.Size));
                }

                return Utils.AreEqual(x.Indents, y.Indents);
            }

            /// <returns>
            ///     A hash code for the specified object.
            /// </returns>
            /// <param name="x">The <see cref="T:System.Object" /> for which a hash code is to be returned.</param>
            public int GetHashCode(FontFormat x)
            {
                if (Parent.RelativeToFont)
                {
                    // The hash uses the same size-normalised indents as Equals, so values that are
                    // equal also hash equal. A size of 0 produces infinities.
                    return x.Indent.GetHashCode() ^ Indents.Scale(x.Indents, 1f / x.Size).GetHashCode();
                }

                // The hash combines the indent level with the raw indents, matching the absolute
                // comparison in Equals.
                return x.Indent.GetHashCode() ^ x.Indents.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        ///     The value to visual converter.
        /// </summary>
        /// <seealso cref="Singleton{VisualConverter}" />
        /// <seealso cref="IConverter" />
        public class VisualConverter : Singleton<VisualConverter>, IConverter<object, object>, IConverter
        {
            #region Public Methods and Operators

            /// <summary>
            /// The convert.
            /// </summary>
            /// <param name="value">
            /// The value.
            /// </param>
            /// <returns>
            /// The converted value.
            /// </returns>
            public object Convert(object value)
            {
                // The value must be a FontFormat, otherwise this throws NullReferenceException.
                var i = (value as FontFormat).Indents;
                // The label reads "F:" followed by the LeftIndent and "L:" followed by the
                // FirstLineIndent, both rounded to 0 decimals in US format.
                return string.Format("F:{0} L:{1}", MathUtils.ToStringUS(i.LeftIndent, 0), MathUtils.ToStringUS(i.FirstLineIndent, 0));
            }

            /// <summary>
            /// The supported type.
            /// </summary>
            /// <returns>
            /// The <see cref="Type"/>.
            /// </returns>
            public System.Type SupportedType()
            {
                return typeof(FontFormat);
            }

            #endregion
        }
    }
}
