/*
 * Provides the base builder tree node, which holds a localized title and description plus
 * selection and activity flags that keep each other in step. Selecting a node makes it and its
 * ancestors the only active nodes in the tree, then selects its first child if no child is
 * selected, and that child's own handler repeats the step downward. Equality compares runtime
 * type, annotation and builder-node children.
 */
using System;
using System.Linq;

using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Extensions;
using MelmeTor.Application.Localization;

namespace CalvaTia.Builder.Models
{
    public class BuilderNodeBase : TreeNode, IEquatable<BuilderNodeBase>
    {
        public Annotation Annotation { get; set; }

        public DocObj<bool> IsActive { get; set; }

        public DocObj<bool> IsVisited { get; set; }

        public BuilderNodeBase(Container container, string id, params TreeNode[] children) : base(container)
        {
            // The placeholder title and description are formatted from translation templates with
            // the class name and id.
            Annotation = new Annotation()
            {
                Title       = new LocalizedText(string.Format(Translations.BuilderNodeTitle,       nameof(BuilderNodeBase), id)),
                Description = new LocalizedText(string.Format(Translations.BuilderNodeDescription, nameof(BuilderNodeBase), id)),
            };

            IsSelected.ForceNotifyOnValueChanged = true;

            IsActive  = new DocObj<bool>(container);
            IsVisited = new DocObj<bool>(container);
            
            // Handlers are attached only after both flags exist, because IsActive_PropertyChanged
            // reads IsSelected and may write either flag.
            IsSelected.PropertyChanged += IsSelected_PropertyChanged;
            IsActive.PropertyChanged   += IsActive_PropertyChanged;

            AddNodeRange(children);
        }


        public virtual void IsSelected_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a change to true acts; deselecting leaves activity and children as they are.
            if (IsSelected.Value)
            {
                UpdateIsActive();
                UpdateAnyChildIsSelected();
            }
        }
        
        public virtual void IsActive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            bool anyChildIsSelected = AllNodes().OfType<BuilderNodeBase>().Any(a => a.IsSelected.Value);
                                  
            if (IsActive.Value)
            {
                if (!anyChildIsSelected)
                {
                    IsSelected.Value = true;
                }
            }
            else
            {
                // A node with a selected node among its AllNodes() may not go inactive, so the
                // value is set straight back to true, which fires this handler again with IsActive
                // true.
                if (anyChildIsSelected)
                {
                    IsActive.Value = true;
                }
            }
        }

        public virtual void UpdateIsActive()
        {
            var selfAndAncestors = ThisAndAncestors().OfType<BuilderNodeBase>().ToArray();

            // Every builder node in the tree is rewritten: true for this node and its ancestors,
            // false elsewhere. Each write fires that node's IsActive handler, which can select it
            // or keep it active.
            foreach (var node in Root.AllNodes().OfType<BuilderNodeBase>().Reverse())
            {
                node.IsActive.Value = selfAndAncestors.ContainsRef(node);
            }
        }

        public virtual void UpdateAnyChildIsSelected()
        {
            // Example: if this node has children A and B and neither is selected, A becomes
            // selected, and A's handler then does the same for A's children.
            if (!Children.OfType<BuilderNodeBase>().Any(a => a.IsSelected.Value))
            {
                BuilderNodeBase firstChild = Children.OfType<BuilderNodeBase>().FirstOrDefault();

                if (firstChild.IsNotNull())
                {
                    firstChild.IsSelected.Value = true;
                }
            }
        }

        public virtual bool CanProceed() => true;


        public override bool Equals(object obj)
        {
            return this.Equals(obj as BuilderNodeBase);
        }

        /// <summary>
        /// Default object equality method.
        /// </summary>
        /// <param name="other"> The other object. </param>
        /// <returns> True if the objects are equal; otherwise, false. </returns>
        public bool Equals(BuilderNodeBase other)
        {
            // Children are compared in order with their own Equals, so equality is recursive over
            // the builder subtree; child nodes of other types are ignored.
            return 
                other.IsNotNull()                                                                                                 &&
                GetType().AreEqual(other.GetType()) && 
                Annotation.AreEqual(other.Annotation)                                                                             &&
                Children.OfType<BuilderNodeBase>().Cast<object>().SequenceEqual(other.Children.OfType<BuilderNodeBase>().Cast<object>());
        }

        /// <summary>
        /// Hash function.
        /// </summary>
        /// <returns> A hash value. </returns>
        public override int GetHashCode()
        {
            // XOR makes the children's part independent of child order; with no children the seed
            // 0 leaves just the annotation hash.
            return Annotation.GetHashCode() ^ Children.Aggregate(seed: 0, func: (a, b) => a ^ b.GetHashCode());
        }

        /// <summary>
        /// String representation (for debugging).
        /// </summary>
        /// <returns> Display title. </returns>
        public override string ToString()
        {
            return Annotation.Title.ToString();
        }
    }
}
