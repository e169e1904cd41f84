/*
 * Picks the slide's working area as a rectangle. It tries four sources in turn and takes the first
 * that yields a result. The first is a slide master shape whose name contains a marker text. The
 * second is the largest body placeholder on the slide masters. The third is the largest body
 * placeholder on the slide's custom layout. The last is the full slide master size. Each
 * shape-based lookup passes its shape to CalculateWorkspace, which turns a missing shape into
 * null. That null lets the ?? chain in Extract fall through to the next source.
 */
using System;
using System.Linq;
using CalvaTia.Common.Interfaces;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor;

namespace CalvaTia.Common.Workspace
{
    /// <summary>
    /// Search the Workspace with a marked slide master shape or the largest body placeholder, else use the whole slide.
    /// </summary>
    public class WorkspaceExtractorBodyPlaceholder : IWorkspaceExtractor
    {
        #region construction

        #endregion

        /// <summary>
        /// Try to find the shape with PlaceholderFormat.Type == ppPlaceholderBody in SlideMaster.
        /// </summary>
        public RectF Extract( Presentation presentation, Slide slide )
        {
            // FindSlideMasterSize never returns null, so Extract always yields a rectangle.
            return this.FindWorkspaceInSlideMaster( presentation ) ??
                this.FindInSlideMaster( presentation ) ??
                this.FindInLayout( slide ) ??
                this.FindSlideMasterSize( presentation );
        }

        public RectF FindWorkspaceInSlideMaster( Presentation presentation )
        {
            // The name match ignores case and needs only a substring; when several shapes match,
            // the first one enumerated wins.
            return this.CalculateWorkspace( presentation.AllSlideMasterShapes().FirstOrDefault( a => a.Name.ContainsCaseInsensitive( "proofwrkspc" ) ) );
        }

        public RectF FindInSlideMaster( Presentation presentation )
        {
            // Ranks body placeholders by area (Height * Width); if SelectMax returns several tied
            // shapes, FirstOrDefault keeps the first.
            return this.CalculateWorkspace( presentation.AllSlideMasterShapes( a => a.IsBodyPlaceholder() ).SelectMax( a => a.Height * a.Width ).FirstOrDefault() );
        }

        public RectF FindInLayout( Slide slide )
        {
            return this.CalculateWorkspace( 
                slide.CustomLayout.Shapes.ToEnumerable( true ).Where( a => a.IsBodyPlaceholder() ).SelectMax( a => a.Height * a.Width ).FirstOrDefault() );
        }

        #region operations

        public RectF FindSlideMasterSize( Presentation presentation )
        {
            // in this case, the workspace is the whole slide
            return new RectF( 
                0, 
                0, 
                presentation.SlideMaster.Width, 
                presentation.SlideMaster.Height );
        }

        /// <summary>
        /// Copies the shape's Left, Top, Width and Height; a null shape gives null instead of a
        /// rectangle.
        /// </summary>
        public RectF CalculateWorkspace( Shape shape )
        {
            RectF result = null;

            if ( Utils.IsNotNull( shape ) )
            {
                result = new RectF( shape.Left, shape.Top, shape.Width, shape.Height );
            }

            return result;
        }

        #endregion
    }
}
