/*
 * Exposes a text run's language ID from its FontFormat data as an editable attribute. Has rejects
 * runs in read-only frames and runs whose ID is in EXCLUDED, Get reads FontFormat.LanguageID, and
 * Set writes a new ID back through the text frame over the run's range. Values compare as enums
 * and are labelled by their enum name. Grouping goes through a word-count group converter.
 */
namespace CalvaTia.Common.Attributes.TextRun
{
    using System.Collections.Generic;

    using Microsoft.Office.Core;

    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Attributes.EqualityComparer;
    using CalvaTia.Common.Converters;
    using CalvaTia.Common.Models;

    using MelmeTor.Extensions;
    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;
    using MelmeTor.Patterns;

    #region

    #endregion

    /// <summary>
    /// The text run language ID.
    /// </summary>
    public class TextRunLanguageID : BaseAttributeTextRun
    {
        #region Static Fields

        /// <summary>
        /// Language IDs for which Has returns false, so runs tagged with them are never offered
        /// through this attribute. It mixes marker values such as Mixed, None and NoProofing with
        /// specific languages. The set is static and public, so every instance shares it, and any
        /// change to it affects all of them.
        /// </summary>
        public static HashSet<MsoLanguageID> EXCLUDED = new HashSet<MsoLanguageID>
                                                            {
                                                                MsoLanguageID.msoLanguageIDMixed, 
                                                                MsoLanguageID.msoLanguageIDNone, 
                                                                MsoLanguageID.msoLanguageIDNoProofing, 
                                                                MsoLanguageID.msoLanguageIDTraditionalChinese, 
                                                                MsoLanguageID.msoLanguageIDHebrew, 
                                                                MsoLanguageID.msoLanguageIDJapanese, 
                                                                MsoLanguageID.msoLanguageIDKorean, 
                                                                MsoLanguageID.msoLanguageIDThai, 
                                                                MsoLanguageID.msoLanguageIDUrdu, 
                                                                MsoLanguageID.msoLanguageIDIndonesian, 
                                                                MsoLanguageID.msoLanguageIDVietnamese, 
                                                                MsoLanguageID.msoLanguageIDHindi, 
                                                                MsoLanguageID.msoLanguageIDMalaysian, 
                                                                MsoLanguageID.msoLanguageIDPunjabi, 
                                                                MsoLanguageID.msoLanguageIDTamil, 
                                                                MsoLanguageID.msoLanguageIDSanskrit, 
                                                                MsoLanguageID.msoLanguageIDKhmer, 
                                                                MsoLanguageID.msoLanguageIDLao, 
                                                                MsoLanguageID.msoLanguageIDBurmese, 
                                                                MsoLanguageID.msoLanguageIDSinhalese, 
                                                                MsoLanguageID.msoLanguageIDSimplifiedChinese, 
                                                                MsoLanguageID.msoLanguageIDChineseHongKongSAR, 
                                                                MsoLanguageID.msoLanguageIDChineseSingapore, 
                                                                MsoLanguageID.msoLanguageIDChineseMacaoSAR
                                                            };

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TextRunLanguageID" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public TextRunLanguageID([NotNull] Container container)
            : base(container, typeof(MsoLanguageID))
        {
            // Enum values are compared with the shared EqualityComparerEnum instance. The
            // consistent comparison reuses that same object, so both kinds of equality always
            // agree for this attribute.
            ValueEqualityComparerEquals = Singleton<EqualityComparerEnum>.Instance;
            ValueEqualityComparerEqualsConsistent = ValueEqualityComparerEquals;
            // The label passes the enum's ToString name, such as msoLanguageIDEnglishUS, to
            // StripBegin together with the prefix that MsoLanguageID member names share.
            ValueToVisualConverter = new ConverterLambda(a => a.ToString().StripBegin("msoLanguageID"));
            GroupDescriptionConverter = Singleton<ConverterTextRunGroupNodeWordCount>.Instance;
        }

        #endregion

        #region Public Methods and Operators

        public override bool Has(TextRun item)
        {
            // The && chain short-circuits, so DataC<FontFormat> is only read after base.Has has
            // returned true. A run in a read-only frame is rejected whatever its language.
            return base.Has(item) && !EXCLUDED.Contains(item.DataC<FontFormat>().LanguageID) && !item.TextFrame.IsReadOnly;
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="textRun">The text run.</param>
        /// <returns>Language id.</returns>
        public override object Get(TextRun textRun)
        {
            // Returns the boxed MsoLanguageID that the comparer and label converter set in the
            // constructor work on.
            return textRun.DataC<FontFormat>().LanguageID;
        }

        /// <summary>
        /// The set.
        /// </summary>
        /// <param name="textRun">
        /// The text run.
        /// </param>
        /// <param name="p">
        /// The p.
        /// </param>
        public override void Set(TextRun textRun, object p)
        {
            // p must hold a boxed MsoLanguageID; a null value throws when unboxed. The new ID is
            // applied to the run's whole range within its text frame.
            textRun.TextFrame.SetLanguageId(textRun.Range, (MsoLanguageID)p);
        }

        #endregion
    }
}
