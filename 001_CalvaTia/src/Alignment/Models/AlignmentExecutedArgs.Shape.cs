using System.Linq;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Alignment.Models
{
    public partial class AlignmentExecutedArgs
    {
        /// <summary>
        /// The first of the aligned shapes; null when none was aligned.
        /// </summary>
        public IShape Shape
        {
            get { return Shapes == null ? null : Shapes.FirstOrDefault(); }
        }
    }
}
