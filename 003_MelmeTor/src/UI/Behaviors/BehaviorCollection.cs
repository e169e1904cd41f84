using System.Collections.ObjectModel;

namespace MelmeTor.UI.Behaviors
{
    /// <summary>
    /// Represents a collection of behaviors.
    /// </summary>
    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        /// <summary>
        /// The collection type used for the Behaviors attached property.
        /// </summary>
        public BehaviorCollection() { }
    }
}
