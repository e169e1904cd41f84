/*
 * Builds a rectangle from a horizontal and a vertical Range<float>. Each range's Start becomes the
 * origin and its Length becomes the size. Both ranges are created with float.MaxValue as start and
 * float.MinValue as end.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using MelmeTor.Math;

namespace CalvaTia.Common.Workspace
{
    public class WorkspaceExtractorGuides : IWorkspaceExtractor
    {
        #region construction

        #endregion

        public RectF Extract( Presentation presentation, Slide slide )
        {
            Range<float> horizontal = Range<float>.CreateStartEnd( float.MaxValue, float.MinValue );
            Range<float> vertical = Range<float>.CreateStartEnd( float.MaxValue, float.MinValue );

            return new RectF( 
                horizontal.Start,
                vertical.Start,
                horizontal.Length,
                vertical.Length );
        }
    }
}
