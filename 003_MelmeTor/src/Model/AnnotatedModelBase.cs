/*
 * Extends ModelBase with a settable Annotation that is stored in a plain field with no change
 * notification, and both constructors pass straight through to ModelBase.
 */
namespace MelmeTor.Model
{
    public class AnnotatedModelBase : ModelBase
    {
        public AnnotatedModelBase() { }
        public AnnotatedModelBase(Container container) : base(container) { }

        private Annotation _annotation;

        public Annotation Annotation
        {
            get { return _annotation; }
            set { _annotation = value; }
        }
    }
}
