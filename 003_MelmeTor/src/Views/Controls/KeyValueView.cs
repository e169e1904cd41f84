using MelmeTor.Model;

namespace MelmeTor.Views.Controls
{
    /// <summary>
    /// Settings node that shows the public properties of the object in Tag as key/value rows.
    /// </summary>
    public class KeyValueView : TreeNode
    {
        public KeyValueView()
            : base(null)
        {
        }

        public object Tag { get; set; }
    }
}
