namespace CalvaTia.Common.Attributes.TextRun
{
    using CalvaTia.Common.Attributes.Base;
    using CalvaTia.Common.Models;
    using MelmeTor.JetBrains.Annotations;
    using MelmeTor.Model;

    #region

    #endregion

    /// <summary>
    /// The text run body font.
    /// </summary>
    public class TextRunMasterFontBody : BaseAttributeTextRun
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextRunMasterFontBody"/> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        public TextRunMasterFontBody([NotNull] Container container)
            : base(container, typeof(string), true)
        {
        }

        #region Public Methods and Operators

        /// <summary>
        /// The presentation is found by walking up from the shape. The result is true only when
        /// that presentation has a body font for the shape's design.
        /// </summary>
        public override bool Has(TextRun textRun)
        {
            var result = textRun.TextFrame.Shape;

            // This assumes the shape is a TreeNode under an IPresentation. Otherwise this throws.
            var pres = (result as TreeNode).ParentOfType<CalvaTia.Common.Interfaces.IPresentation>();

            return pres.MasterFontBody.ContainsKey(result.DesignName);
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

            // Has has already checked the key, so the indexer does not throw here.
            return pres.MasterFontBody[result.DesignName];
        }

        #endregion
    }
}
