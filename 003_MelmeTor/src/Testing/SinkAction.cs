/*
 * Records every item passed to Callback, so a test can hand Callback over as an Action<T>. The
 * test can then check whether it ran, how often, and with which items, in call order.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelmeTor.Testing
{
    public class SinkAction<T>
    {
        private List<T> items;

        public SinkAction()
        {
            this.Items = new List<T>();
        }

        public void Callback(T item)
        {
            this.Items.Add(item);
        }

        public int Count { get { return this.Items.Count; } }

        public bool Called { get { return this.Items.Any(); } }

        #region Public Properties

        public List<T> Items
        {
            get { return items; }
            set { items = value; }
        }

        #endregion
    }
}
