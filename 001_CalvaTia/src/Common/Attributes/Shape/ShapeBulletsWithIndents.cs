/*
 * Passes a TextRunBulletWithIndents to the paragraph-level base, which turns it into a shape
 * attribute. It adds a serialized option that lives on the wrapped object.
 */
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Attributes.TextRun;
using MelmeTor.Serialization.Xml;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Shape {
    public class ShapeBulletsWithIndents : BaseAttributeShapeParagraph {
        public ShapeBulletsWithIndents(Container container) : base(container, new TextRunBulletWithIndents(container)) {}

        /// <summary>
        /// Reads and writes forward to the wrapped text-run attribute, so serialized state and
        /// behaviour stay in one place.
        /// </summary>
        [SerializeAttribute]
        public bool AllowUnspecifiedIndents {
            get { return (TextRunAttribute as TextRunBulletWithIndents).AllowUnspecifiedIndents; }
            set { (TextRunAttribute as TextRunBulletWithIndents).AllowUnspecifiedIndents = value; }
        }
    }
}
