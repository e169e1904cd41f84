/*
 * Data model for the development window. It holds a PptValueChooser built from the document's
 * container, the default alignment stack gap value and a fixed label. A parameterless constructor
 * with a test container and null context exists for designer use.
 */
using MelmeTor;

using MelmeTor.Application.Localization;
using MelmeTor.Model;

using CalvaTia.Alignment;
using CalvaTia.Alignment.Models;
using CalvaTia.PptApi;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Development.Models
{
    /// <summary>
    /// Data model for development window
    /// </summary>
    public class DevelopmentDocument : ComponentDocument
    {
        /// <summary>
        /// For designer only
        /// </summary>
        public DevelopmentDocument() : base(Container.CreateTestContainer(), null)
        { }

        /// <summary>
        /// The chooser is created here only, so documents made through the parameterless
        /// constructor have a null PptValueChooser.
        /// </summary>
        public DevelopmentDocument(Container container, WindowContext context) : base(container, context)
        {
            PptValueChooser = new PptValueChooser(Container, Alignment.Alignment.AlignmentStackDefaultGapValue, "Accumulated Alignment/Gap: ");
        }
        
        #region Properties

        /// <summary>
        /// Backing field for the chooser the window page binds to.
        /// </summary>
        private PptValueChooser m_PptValueChooser;

        /// <summary>
        /// Helper doc obj for window page
        /// </summary>
        public PptValueChooser PptValueChooser
        {
            get { return this.m_PptValueChooser; }
            set { this.m_PptValueChooser = value; }
        }

        #endregion
    }
}
