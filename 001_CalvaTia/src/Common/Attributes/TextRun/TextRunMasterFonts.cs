namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Models;
    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;

    #region

    #endregion

    /// <summary>
    /// The text run master fonts.
    /// </summary>
    public class TextRunMasterFonts : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunMasterFonts"/> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        public TextRunMasterFonts([NotNull] Container container)
            : base(container, typeof(string[]), true)
        {
        }

        #region Public Methods and Operators

        public override bool Has(TextRun textRun)
        {
            var result = textRun.TextFrame.Shape;

            var pres = (result as TreeNode).ParentOfType<CalvaTia.Common.Interfaces.IPresentation>();
            // Has checks that both keys exist, since Get reads both.
            return pres.MasterFontHeader.ContainsKey(result.DesignName) && pres.MasterFontBody.ContainsKey(result.DesignName);
        }

        /// <summary>
        /// The get.
        /// </summary>
        /// <param name="textRun">
        /// The text run.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public override object Get(TextRun textRun)
        {
            var result = textRun.TextFrame.Shape;

            var pres = (result as TreeNode).ParentOfType<CalvaTia.Common.Interfaces.IPresentation>();
            // The order is header then body.
            return new[] { pres.MasterFontHeader[result.DesignName], pres.MasterFontBody[result.DesignName] };
        }

        #endregion
    }
}
