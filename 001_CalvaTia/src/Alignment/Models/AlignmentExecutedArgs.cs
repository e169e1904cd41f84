using System.Collections.Generic;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Alignment.Models
{
    /// <summary>
    /// Реализует сообщение о выполнении выравнивания.
    /// </summary>
    public class AlignmentExecutedArgs : System.EventArgs
    {
        /// <summary>
        /// Shapes the alignment was applied to.
        /// </summary>
        private IEnumerable<IShape> shapes;

        /// <summary>
        /// Создает сообщение.
        /// </summary>
        /// <param name="shapes">Выравниваемые фигуры.</param>
        public AlignmentExecutedArgs(IEnumerable<IShape> shapes)
        {
            Shapes = shapes;
        }

        /// <summary>
        /// Выравниваемые фигуры.
        /// </summary>
        public IEnumerable<IShape> Shapes
        {
            get
            {
                return shapes;
            }

            set
            {
                shapes = value;
            }
        }

        /// <summary>
        /// The first of the aligned shapes; null when none was aligned.
        /// </summary>
        public IShape Shape
        {
            get { return shapes == null ? null : System.Linq.Enumerable.FirstOrDefault(shapes); }
        }
    }
}
