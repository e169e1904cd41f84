/*
 * Binds the attribute tree to one selected PowerPoint shape and keeps it in step with the
 * StylePainterTag stored on that shape. Setting Shape loads the tag when one exists; otherwise it
 * resets to an empty, read-only, disabled state. A non-empty Name creates and saves a tag, an
 * empty Name deletes it, and an active-flag message saves again. These handlers write to the shape
 * only when Transaction.Value is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Application;

using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Threading;
using MelmeTor.Application.Localization;
using MelmeTor.Logging;
using System.Windows;
using System.ComponentModel;
using System.Windows.Ink;
using System.Collections.ObjectModel;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.StylePainter.Models;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.StylePainter.Creation
{
    public class NodeShape : NodeRoot
    {
        public DocObj<bool> IsReadOnly { get; set; }
        public DocObj<bool> IsNameEnabled { get; set; }
        public DocObj<string> Name { get; set; }
        public ObservableCollection<string> NameSuggestions { get; set; }
        public DocObj<string> DefaultText { get; set; }
        public DocObj<IShape> Shape { get; set; }

        /// <summary>
        /// Configure needs the tree that the base constructor built, because AttributeByType
        /// searches it. Reset then leaves the node empty, read-only and disabled.
        /// </summary>
        public NodeShape(Container container) : base(container)
        {
            IsReadOnly = new DocObj<bool>(container, false);
            Shape = new DocObj<IShape>(container); Shape.PropertyChanged += Shape_PropertyChanged;
            IsNameEnabled = new DocObj<bool>(container);
            DefaultText = new DocObj<string>(container);
            Name = DocFactory.CreateDoc(container, string.Empty, typeof(NodeShape), "StylePainterShapeName"); Name.PropertyChangedInit += Name_PropertyChanged;
            NameSuggestions = new ObservableCollection<string>();

            Configure();
            Reset();
        }

        public void Configure()
        {
            // AttributeByType returns null for a class that is not in the tree, so each class
            // named here must be one that the NodeRoot constructor adds.
            AttributeByType<ShapeFontSize>().IsActiveDefault = false;
            AttributeByType<ShapeAutoSize>().IsActiveDefault = false;
            AttributeByType<ShapeWordWrap>().IsActiveDefault = false;
        }

        public override void OnMessage(TreeNodeMessage message)
        {
            base.OnMessage(message);

            // Saves only when Transaction.Value is 0. Load, Reset and Create change nodes inside
            // CreateTransaction blocks.
            if (message is NodeIsActiveChangedMessage && Transaction.Value == 0)
            {
                Save();
            }
        }

        private void Shape_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            using (CreateTransaction())
            {
                IShape shape = Shape.Value;
                IsNameEnabled.Value = shape.IsNotNull();
                // A shape is loaded only if its PowerPoint shape carries a StylePainterTag; no
                // shape, or an untagged one, gets Reset.
                if (shape.IsNotNull() && shape.UnderlyingObject.IsNotNull() && Tag.Has<StylePainterTag>(shape.UnderlyingObject as Microsoft.Office.Interop.PowerPoint.Shape)) Load(shape);
                else Reset();

                UpdateDefaultText();
            }
        }

        private void Name_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Shape.Value.IsNotNull())
            {
                if (!string.IsNullOrEmpty(Name.Value))
                {
                    // Example: typing "Title" on an untagged shape calls Create, which applies
                    // defaults and reads values, and then Save writes a tag named "Title" that
                    // lists the active leaves.
                    if (Transaction.Value == 0) { Create(Shape.Value); Save(); }
                }
                else
                {
                    // The tag is removed only outside a transaction, while Reset runs in either
                    // case.
                    if (Transaction.Value == 0) Delete();
                    Reset();
                }

                UpdateDefaultText();
            }
        }

        public void Create(IShape shape)
        {
            using (CreateTransaction())
            {
                IsEnabled.Value = true;
                // Defaults are applied only when the shape has no tag yet, so renaming a tagged
                // shape keeps its saved active set.
                if (!Tag.Has<StylePainterTag>(shape.UnderlyingObject as Microsoft.Office.Interop.PowerPoint.Shape)) SetToDefault();
                LoadVisualValues(ExtractValues(shape));
            }
        }

        public void Load(IShape shape)
        {
            using (CreateTransaction())
            {
                StylePainterTag tag = Tag.Load<StylePainterTag>(shape.UnderlyingObject as Microsoft.Office.Interop.PowerPoint.Shape);

                Name.Value       = tag.Name;
                IsReadOnly.Value = tag.IsReadOnly;
                // A read-only tag disables the whole tree through NodeRoot's IsEnabled handler.
                IsEnabled.Value  = !IsReadOnly.Value;

                // The tag decides which leaves are active, but the shown values are read from the
                // shape itself.
                LoadIsActive(                 tag.Attributes.OfType<IAttribute>());
                LoadVisualValues(ExtractValues(shape));
            }
        }

        public void Reset()
        {
            using (CreateTransaction())
            {
                Name.Value       = string.Empty;
                IsReadOnly.Value = true;
                IsEnabled.Value  = false;

                LoadIsActive(null);
                LoadVisualValues(null);

                UpdateDefaultText();
            }
        }

        public void Save()
        {
            // A new tag is built from the current Name and the attributes of the active leaves.
            // Shape.Value must be non-null here.
            new StylePainterTag() { Name = Name.Value, Attributes =

                AllChildren().OfType<NodeAttribute>().Where    (a => a.IsActive.Value)
                                                     .Select   (a => a.Attribute)
                                                     .Cast<object>().ToArray()

            }.Save(Shape.Value.UnderlyingObject as Microsoft.Office.Interop.PowerPoint.Shape);
        }

        public void Delete()
        {
            Tag.Remove<StylePainterTag>(Shape.Value.UnderlyingObject as Microsoft.Office.Interop.PowerPoint.Shape);
        }

        public void UpdateDefaultText()
        {
            // The text depends only on whether a shape is set, not on whether it is tagged.
            DefaultText.Value = new LocalizedText(Utils.IsNull(Shape.Value) ? "node.shape.text.NoShapes" : "node.shape.text.UseDefault").ToString();
        }
    }
}
