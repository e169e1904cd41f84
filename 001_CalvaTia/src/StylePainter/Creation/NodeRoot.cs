/*
 * Builds the fixed tree of attribute nodes that a style document edits, and moves data between
 * that tree and a shape. The constructor nests groups for fill (with a collapsed effects
 * subgroup), text, position and misc, and each leaf wraps one shape attribute. Every node is then
 * reset to its default. ExtractValues reads current values from a shape, LoadIsActive and
 * LoadVisualValues put saved or extracted data back onto the leaves, and AttributeByType finds a
 * leaf by its attribute class. A change to the root's IsEnabled is copied to every descendant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows;
using MelmeTor;
using MelmeTor.Application;
using MelmeTor.Model;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using System.ComponentModel;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Attributes.Shape;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.StylePainter.Creation
{
    public class NodeRoot : NodeBase, IDocument
    {
        /// <summary>
        /// Each NodeAttribute gets its own new attribute instance, so LoadVisualValues can match
        /// entries by reference. The effects group's nested initializer sets Value on its existing
        /// IsExpanded object, so that group starts collapsed. The constructor body attaches the
        /// IsEnabled handler before SetToDefault runs.
        /// </summary>
        public NodeRoot(Container container)
            : base(container, LocalizedText.Empty, new TreeNode[] {
                new NodeGroup(container, new LocalizedText("node.group.attributes"), new TreeNode[] {
                    new NodeGroup(container, new LocalizedText("node.group.fill"), new TreeNode[] {
                        new NodeAttribute(container, new ShapeOutline(container),    true),
                        new NodeAttribute(container, new ShapeFillStyle(container),  true),
                        new NodeGroup(container, new LocalizedText("node.group.effects"), new TreeNode[] {
                            new NodeAttribute(container, new ShapeShadow(container),         true),
                            new NodeAttribute(container, new ShapeReflection(container),     true),
                            new NodeAttribute(container, new ShapeGlow(container),           true),
                            new NodeAttribute(container, new ShapeSoftEdge(container),       true),
                            new NodeAttribute(container, new ShapeThreeD(container),         true)
                        }) { IsExpanded = { Value = false } }
                    }),

                    new NodeGroup(container, new LocalizedText("node.group.text"), new TreeNode[] {
                        new NodeAttribute(container, new ShapeFontName(container),     true),
                        new NodeAttribute(container, new ShapeFontColor(container),    true),
                        new NodeAttribute(container, new ShapeFontSize(container),     true),
                        new NodeAttribute(container, new ShapeFontEmphasis(container), true),
                        new NodeAttribute(container, new ShapeBullets(container),      true),
                        new NodeAttribute(container, new ShapeIndents(container),      true),
                        new NodeAttribute(container, new ShapeLineSpacings(container), true)
                    }),

                    new NodeGroup(container, new LocalizedText("node.group.position"), new TreeNode[] {
                        new NodeAttribute(container, new ShapePosition(container),         false),
                        new NodeAttribute(container, new ShapeSize(container),             false),
                        new NodeAttribute(container, new ShapeRotation(container),         true),
                        new NodeAttribute(container, new ShapeAdjustments(container),      true),
                        new NodeAttribute(container, new ShapeMargins(container),          true),
                        new NodeAttribute(container, new ShapeAutoSize(container),          true),
                        new NodeAttribute(container, new ShapeWordWrap(container),          true),
                        new NodeAttribute(container, new ShapeHorizontalAnchor(container),  true),
                        new NodeAttribute(container, new ShapeVerticalAnchor(container),    true),
                        new NodeAttribute(container, new ShapeTextOrientation(container),   true)
                    }),

                    new NodeGroup(container, new LocalizedText("node.group.misc"), new TreeNode[] {
                        new NodeAttribute(container, new ShapeName(container),                     false),
                        new NodeAttribute(container, new ShapeType(container),                     false),
                        new NodeAttribute(container, new ShapeAutoShapeType(container),            false),
                        new NodeAttribute(container, new ShapePlaceholderType(container),          false)
                    })
                })
            }) { IsEnabled.PropertyChanged += IsEnabled_PropertyChanged; SetToDefault(); }

        public override void SetToDefault()
        {
            // AllChildren reaches nodes at every depth, so groups and leaves inside nested groups
            // are reset too, all within one transaction.
            using (CreateTransaction()) foreach (var c in AllChildren().OfType<NodeBase>()) c.SetToDefault();
        }

        public Dictionary<IAttribute, object> ExtractValues(IShape shape)
        {
            // A leaf is left out when its attribute is null or HasShape reports false for this
            // shape, so the dictionary can have fewer entries than there are leaves. ToDictionary
            // would throw if one attribute instance appeared twice.
            return AllChildren().OfType<NodeAttribute>().Where    (a => a.Attribute.IsNotNull() && a.Attribute.HasShape(shape))
                                                        .ToDictionary(a => a.Attribute, a => a.Attribute.ExtractValue(shape) as object);
        }

        public void LoadIsActive(IEnumerable<IAttribute> attributes)
        {
            if (Utils.IsNotNull(attributes))
            {
                // Matching is by Name, not by reference, so attributes read from a saved tag still
                // match even though they are different objects. A leaf is active only if some
                // given attribute has the same name.
                foreach (var node in AllChildren().OfType<NodeAttribute>())
                    node.IsActive.Value = attributes.Select(a => a.Name).Contains(node.Attribute.Name);
            }
            else
            {
                // A null list turns every leaf off; Reset uses this to clear the active set.
                foreach (var node in AllChildren().OfType<NodeAttribute>())
                    node.IsActive.Value = false;
            }
        }

        public void LoadVisualValues(Dictionary<IAttribute, object> values)
        {
            // Every leaf is set to None first, so a leaf keeps None when its attribute has no
            // entry or a null value.
            foreach (var node in AllChildren().OfType<NodeAttribute>()) node.ValueVisual.Value = Texts.None();
            if (Utils.IsNotNull(values))
            {
                foreach (var node in AllChildren().OfType<NodeAttribute>())
                {
                    IAttribute attribute = node.Attribute;
                    // The == compares interface references, so only the instances built by this
                    // tree, which ExtractValues returns, can match. For a missing key
                    // FirstOrDefault gives a default pair whose Value is null, and the next line
                    // skips it.
                    KeyValuePair<IAttribute, object> pair = values.FirstOrDefault (p => p.Key == node.Attribute);
                    if (pair.Value != null) node.ValueVisual.Value = attribute.ValueToVisualConverter.Convert(pair.Value);
                }
            }
        }

        public NodeAttribute AttributeByType<T>()
        {
            // GetType().Equals(typeof(T)) needs the exact class, so subclasses of T do not match.
            // Returns null when no leaf has that class.
            return AllChildren().OfType<NodeAttribute>().Where    (a => a.Attribute.GetType().Equals(typeof(T)))
                                                        .FirstOrDefault();
        }

        private void IsEnabled_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Setting IsEnabled on the root locks or unlocks every group and leaf below it.
            foreach (var node in AllChildren().OfType<NodeBase>()) node.IsEnabled.Value = IsEnabled.Value;
        }
    }
}
