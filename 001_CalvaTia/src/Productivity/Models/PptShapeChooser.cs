/*
 * Narrows the generic document-object chooser to PowerPoint autoshape types, passing the candidate
 * types and the default straight to it.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using MelmeTor.Model;

namespace CalvaTia.Productivity.Models
{
    public class PptShapeChooser : DocObjChooser<MsoAutoShapeType>
    {
        public PptShapeChooser(Container container, IEnumerable<MsoAutoShapeType> shapeTypes, MsoAutoShapeType defaultType) : base(container, shapeTypes, defaultType)
        {
        }
    }
}
