using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace MelmeTor.UI.Behaviors
{
    /// <summary>
    /// Attaches behaviours to elements through an attached collection. It maps each collection's
    /// hash code to a weak reference of its element, so a collection change can find its element
    /// without keeping that element alive.
    /// </summary>
    public static class Interaction
    {
        #region Static Read Only

        /// <summary>
        /// Keys are hash codes, not identities. Two collections with equal hash codes make Add
        /// throw, and entries for collected elements are never removed.
        /// </summary>
        private static readonly Dictionary<int, System.WeakReference> BehaviorDictionary =
            new Dictionary<int, System.WeakReference>();

        #endregion

        #region DependencyProperty Initializations

        /// <summary>
        /// The DependencyProperty that is used to store the BehaviorCollection class identified by its hashcode. 
        /// </summary>
        public static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached(
                "Behaviors",
                typeof(BehaviorCollection),
                typeof(Interaction),
                new PropertyMetadata(null, OnBehaviorsChanged));

        #endregion

        #region Static Methods

        #region Behaviors

        /// <summary>
        /// Can be used to get the value of the BehaviorsProperty attached property for the specified DependencyObject.
        /// </summary>
        /// <remarks>
        /// Attached-Property should not return null.
        /// </remarks>
        /// <param name="obj">The DependencyObject from which the attached property should be retrieved.</param>
        /// <returns>The value of the BehaviorsProperty attached property.</returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Always)]
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            // Creates the collection lazily so XAML can add to it. Because this sets the value, it
            // raises OnBehaviorsChanged.
            BehaviorCollection behaviors = obj.GetValue(BehaviorsProperty) as BehaviorCollection;

            if (behaviors.IsNull())
            {
                behaviors = new BehaviorCollection();
                SetBehaviors(obj, behaviors);
            }

            return behaviors;
        }

        /// <summary>
        /// Can be used to set the value of the BehaviorsProperty attached property for the specified DependencyObject.
        /// </summary>
        /// <param name="obj">The DependencyObject on which the attached property should be set.</param>
        /// <param name="value">value of the BehaviorsProperty attached property.</param>
        public static void SetBehaviors(DependencyObject obj, BehaviorCollection value)
        {
            obj.SetValue(BehaviorsProperty, value);
        }

        /// <summary>
        /// Called when BehaviorsProperty is changed on "d".
        /// </summary>
        private static void OnBehaviorsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement element = (sender as FrameworkElement);
            if (element.IsNotNull())
            {
                //Detach old behaviors
                BehaviorCollection oldBehaviorCollection = args.OldValue as BehaviorCollection;
                if (oldBehaviorCollection.IsNotNull())
                {
                    foreach (Behavior behavior in oldBehaviorCollection)
                    {
                        // Setting null runs OnDetaching on each behaviour.
                        behavior.AssociatedObject = null;
                    }

                    //Remove the object from the dictionary
                    BehaviorDictionary.Remove(oldBehaviorCollection.GetHashCode());

                    //REmove the eventhandler
                    oldBehaviorCollection.CollectionChanged -= OnBehaviorsChanged;
                }

                //Attach new behaviors
                BehaviorCollection newBehaviorCollection = args.NewValue as BehaviorCollection;
                if (newBehaviorCollection.IsNotNull())
                {
                    foreach (Behavior behavior in newBehaviorCollection)
                    {
                        // Each behaviour in a shared collection would switch to the newest
                        // element.
                        behavior.AssociatedObject = sender as FrameworkElement;
                    }

                    //Add the object
                    BehaviorDictionary.Add(newBehaviorCollection.GetHashCode(), new System.WeakReference(element));

                    newBehaviorCollection.CollectionChanged += OnBehaviorsChanged;
                }
            }
        }

        /// <summary>
        /// Called when the BehaviorCollection is changed
        /// </summary>
        private static void OnBehaviorsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            //Get the dependencyobject
            FrameworkElement element;
            // Throws KeyNotFoundException if the collection was never registered.
            if (BehaviorDictionary[sender.GetHashCode()].IsAlive)
            {
                element = BehaviorDictionary[sender.GetHashCode()].Target as FrameworkElement;
            }
            else
            {
                return;
            }

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (Behavior behavior in args.NewItems)
                    {
                        behavior.AssociatedObject = element;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                // Clear raises Reset with OldItems null, so behaviours removed by Clear stay
                // attached.
                case NotifyCollectionChangedAction.Reset:
                    if (args.OldItems != null)
                    {
                        foreach (Behavior behavior in args.OldItems)
                        {
                            behavior.AssociatedObject = null;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                // On Replace the new item is not attached and the old one is not detached.
                default:
                    //no need to update the dependencies
                    break;
            }
        }


        #endregion

        #endregion
    }
}
