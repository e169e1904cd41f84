/*
 * Wraps a PowerPoint group shape whose items are layers, and switches which layers are visible so
 * that one state shows at a time. LoadModel reads a layer number for each item from its tag or
 * name. It groups the items by that number and keeps the groups that are not background. From
 * those groups it derives a shift and a count, so that states run from 0 to Count - 1. For a
 * consolidated shape, the shift and count come from a template found by library GUID, and setting
 * Value hands the work to a replace task instead of toggling visibility. Consolidate writes shared
 * tags onto the group and its items, deletes the hidden items and marks the top-level shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PowerShapes.Tasks;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;
using PPTShape = Microsoft.Office.Interop.PowerPoint.Shape;
using PPTIndex = System.Int32;

namespace CalvaTia.PowerShapes.Models
{
        public class PowerShapeModel
        {
                /// <summary>
                /// Reads the layers at once; the three-argument form with false builds the model
                /// without reading any layers.
                /// </summary>
                public PowerShapeModel(Container container, PPTShape shape) : this(container, shape, true)
                {
                }

                public PowerShapeModel(Container container, PPTShape shape, bool loadModel)
                {
                        Container = container;
                        Shape = shape;
                        if (loadModel)
                        {
                                LoadModel();
                        }
                }

                /// <summary>
                /// Layer number of background items: they stay visible in every state and are left
                /// out of the state range.
                /// </summary>
                public static readonly PPTIndex INDEX_BACKGROUND = -1;

                /// <summary>
                /// One item, together with the layer number and extension flag parsed from its
                /// layer text.
                /// </summary>
                private class EntryShape
                {
                        public EntryShape(PPTShape shape)
                        {
                                Shape = shape;
                                // The layer text in the tag wins over the shape name, and the name
                                // is used only when the tag has none.
                                string layer = Tag.Load<PowerShapeTag>(Shape).Layer;
                                if (string.IsNullOrEmpty(layer))
                                {
                                        layer = shape.Name;
                                }
                                // With no separator, LastIndexOf returns -1, so parsing starts at
                                // character 0.
                                PPTIndex indexStart = layer.LastIndexOf(HarveyConsts.POWER_SHAPES_LAYER_SEPARATOR) + 1;
                                // Takes the text after the last separator without its final
                                // character. At least one character must follow the separator, or
                                // the negative length makes Substring throw. For example, five
                                // characters after the separator leave the first four to parse.
                                string extract = layer.Substring(indexStart, layer.Length - indexStart - 1);
                                // Items whose number carries the extension suffix also stay
                                // visible in every later state (see SetValue).
                                IsEx = extract.EndsWith(HarveyConsts.POWER_SHAPES_LAYER_EXTENSION);
                                Index = StringExtensions.StripEnd(extract, HarveyConsts.POWER_SHAPES_LAYER_EXTENSION).ConvertTo<PPTIndex>(0, true);
                        }

                        public PPTIndex Index { get; set; }
                        public bool IsEx { get; set; }
                        public string Name { get; set; }
                        public PPTShape Shape { get; set; }
                }

                public PPTShape Consolidate()
                {
                        // ConsolidateNames must run first: it writes the GUID, source and layer
                        // tags that ConsolidateLayers then loads and extends with the
                        // consolidation flags.
                        ConsolidateNames();
                        return ConsolidateLayers();
                }

                public void ConsolidateNames()
                {
                        // One fresh GUID is shared by the group and all its items, tying them
                        // together as one consolidation.
                        string guid = System.Guid.NewGuid().ToString();
                        string libGuid = Tag.Load<LibraryShapeTag>(Shape).GUID;
                        // The group must already carry a library GUID; otherwise an
                        // ArgumentException names the shape.
                        ThrowUtils.ThrowIfNullOrEmpty<ArgumentException>(libGuid, HarveyText.POWER_CONSOLIDATE_TEXT_NO_LIBRARY_SHAPE_TAG_GUID, Shape.Name);

                        string sourceName = Shape.Name;
                        // The group comes first, then its items. Each gets the group name as
                        // Source and its own current name as Layer, so EntryShape reads the layer
                        // text from the tag rather than from the name.
                        foreach (PPTShape child in Shape.ToScalarEnumerable().Concat(Shape.GroupItems.ToEnumerable<PPTShape>(false)))
                        {
                                PowerShapeTag tag = new PowerShapeTag()
                                {
                                        GUID = guid,
                                        Source = sourceName,
                                        Layer = child.Name
                                };
                                tag.Save(child);

                                LibraryShapeTag libTag = new LibraryShapeTag()
                                {
                                        GUID = libGuid
                                };
                                libTag.Save(child);
                        }
                }

                public PPTShape ConsolidateLayers()
                {
                        // Works on group items, so Shape is expected to be a group.
                        List<PPTShape> shapes = Shape.GroupItems.ToEnumerable<PPTShape>(false).ToList();
                        // Iterates a copy because hidden items are removed from the list inside
                        // the loop.
                        foreach (PPTShape child in shapes.ToArray())
                        {
                                PowerShapeTag tag = Tag.Load<PowerShapeTag>(child);
                                tag.IsConsolidated = true;
                                tag.IsTopLevel = false;
                                tag.Save(child);

                                // Hidden items are deleted, so only the layers visible at this
                                // point survive. This is why LoadModel takes the full range from
                                // the template for consolidated shapes.
                                if (child.Visible == MsoTriState.msoFalse)
                                {
                                        shapes.Remove(child);
                                        child.Delete();
                                }
                        }
                        PPTShape targetShape = Shape;
                        // With a single item left, that item rather than the group is tagged
                        // top-level and returned.
                        if(shapes.Count == 1)
                        {
                                targetShape = shapes.ElementAt(0);
                        }
                        try
                        {
                                PowerShapeTag tag = Tag.Load<PowerShapeTag>(targetShape);
                                tag.IsConsolidated = true;
                                tag.IsTopLevel = true;
                                tag.Save(targetShape);
                        }
                        catch (Exception ex)
                        {
                                // Any failure while tagging the target is logged and rethrown as
                                // InvalidOperationException with a localized message.
                                Logger.LogException(ex);
                                ThrowUtils.Throw<InvalidOperationException>(new LocalizedText(string.Format(HarveyText.TEMPLATE_MODEL_ELEMENT_WITHOUT_EMPHASIZE_EFFECT, HarveyText.PRESENTATION_URL)));
                        }

                        return targetShape;
                }

                public void Show()
                {
                        Shape.Visible = MsoTriState.msoTrue;
                }

                public void Hide()
                {
                        Shape.Visible = MsoTriState.msoFalse;
                }

                private void LoadModel()
                {
                        // The items of a group are its layers; a single shape is treated as a
                        // model with one layer.
                        IEnumerable<PPTShape> shapes = Shape.Type == MsoShapeType.msoGroup ? Shape.GroupItems.ToEnumerable<PPTShape>(false) : Shape.ToScalarEnumerable();
                        // GroupBy keeps the order in which each layer number first appears, and
                        // the getter of Value scans in that order.
                        EntriesShapes(shapes.Select(shape => new EntryShape(shape)).GroupBy(entry => entry.Index).ToArray());
                        // EntriesEx holds every layer group except the background, whether or not
                        // its items carry the extension.
                        EntriesExShapes(Entries().Where(entry => entry.Key != INDEX_BACKGROUND).ToArray());

                        // Consolidated shapes have lost their hidden layers, so shift and count
                        // are read from the template. The Clean calls then release any default
                        // presentation that FindTemplateInDefault opened on this model.
                        if (Tag.Load<PowerShapeTag>(Shape).IsConsolidated)
                        {
                                PowerShapeModel templateModel = TemplateModel();
                                Shift(templateModel.EntriesExShapes().Min(entry => entry.Key));
                                Count = templateModel.EntriesExShapes().Length;
                                templateModel.Clean();
                                Clean();
                        }
                        else
                        {
                                // Min throws on an empty sequence, so a shape made only of
                                // background items cannot be loaded. Example: keys -1, 2, 3 and 4
                                // give shift 2 and Count 3, so states 0 to 2 map to layers 2 to 4.
                                Shift(EntriesExShapes().Min(entry => entry.Key));
                                Count = EntriesExShapes().Length;
                        }
                }

                private void SetValue(PPTIndex value)
                {
                        // Consolidated shapes are replaced through a task tree run in slices on
                        // the UI thread. The task shares the PowerShapes transaction counter,
                        // whose value gates that component's selection handling.
                        if (Tag.Load<PowerShapeTag>(Shape).IsConsolidated)
                        {
                                Node taskTasksReplacePowerShape = new TasksReplacePowerShape(Container, this, value).CreateTasks();
                                taskTasksReplacePowerShape.TransactionCounter = Container.ComponentByType<PowerShapes>().TransactionCounter;
                                TaskBase.ProcessSlicedInUiThread(Container, taskTasksReplacePowerShape, OnError);
                                return;
                        }

                        foreach (var entry in Entries())
                        {
                                foreach (var text in entry)
                                {
                                        // Example: shift 2 and value 1 give layer 3. Items of
                                        // layer 3 and background items show, and so do extension
                                        // items numbered below 3; all the others are hidden.
                                        PPTIndex index = value + Shift();
                                        text.Shape.Visible = (entry.Key == index || entry.Key == INDEX_BACKGROUND || (text.IsEx && index > text.Index)).ToTriState();
                                }
                        }
                }

                public virtual PowerShapeModel TemplateModel()
                {
                        // Only consolidated shapes have a template, and the library GUID is the
                        // lookup key.
                        ThrowUtils.ThrowIfFalse<InvalidOperationException>(Tag.Load<PowerShapeTag>(Shape).IsConsolidated, new LocalizedText(string.Format(HarveyText.POWER_PRESENT_NOT_CONSOLIDED, HarveyText.PRESENTATION_URL)).ToString());
                        var libGuid = Tag.Load<LibraryShapeTag>(Shape).GUID;
                        ThrowUtils.ThrowIfNullOrEmpty<ArgumentException>(libGuid, new LocalizedTextFormatted(string.Format(HarveyText.POWER_PRESENT_NOT_HAS_LIBRARY_SHAPE_TAG, HarveyText.PRESENTATION_URL), Shape.Name).ToString());
                        // Searched in order: this presentation's slide master, then the library
                        // index, then the default presentation resource; the first hit wins.
                        PPTShape powerTemplateShape = FindTemplateInMaster(libGuid) ?? FindTemplateInLibrary(libGuid) ?? FindTemplateInDefault(libGuid);
                        ThrowUtils.ThrowIfNull<ArgumentException>(powerTemplateShape, new LocalizedTextFormatted(string.Format(HarveyText.POWER_SHAPE_TEMPLATE_NOT_FOUND, HarveyText.PRESENTATION_URL), Shape.Name, libGuid).ToString());
                        // The template is loaded like any other shape, so its own entries give the
                        // full layer range.
                        return new PowerShapeModel(Container, powerTemplateShape);
                }

                public virtual PPTShape FindTemplateInMaster(string guid)
                {
                        return FindTemplateInMaster(Shape.Presentation(), guid);
                }

                public virtual PPTShape FindTemplateInLibrary(string guid)
                {
                        return FindTemplateInLibrary(Container, guid);
                }

                public virtual PPTShape FindTemplateInDefault(string guid)
                {
                        // Disposes any earlier resource before opening the default presentation.
                        // The new one stays in PresentationResource until Clean, because the
                        // returned shape belongs to it.
                        Clean();
                        PresentationResource = new PresentationResource(Container, HarveyConsts.DEFAULT_PRESENTATION_RESOURCE);
                        return FindTemplateInMaster(PresentationResource.Presentation, guid);
                }

                public static PPTShape FindTemplateInMaster(Presentation presentation, string guid)
                {
                        // Only master shapes carrying both tags are candidates. The first whose
                        // library GUID matches is returned, or null if none matches.
                        var templateShapes = presentation.SlideMaster.Shapes.ToEnumerable<PPTShape>(true).Where(shape => Tag.Has<PowerShapeTag>(shape) && Tag.Has<LibraryShapeTag>(shape));
                        return templateShapes.FirstOrDefault(shape => Tag.Load<LibraryShapeTag>(shape).GUID == guid);
                }

                public static PPTShape FindTemplateInLibrary(Container container, string guid)
                {
                        return container.Factory.Create<ShapeFinder>().LoadShape(container, new FilterFieldString(container, IndexEntry.FIELD_GUID, guid));
                }

                public void Clean()
                {
                        PresentationResource.SafeDispose();
                }

                protected virtual void OnError(Exception ex)
                {
                        Execute.OnExceptionUIErrorMessage(Container, ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE, new LocalizedText(HarveyText.POWER_MODEL_ERROR_INIT), ex);
                }

                public Container Container { get; set; }
                public PPTShape Shape { get; set; }
                private PPTIndex Shift()
                {
                        return shift;
                }
                private void Shift(PPTIndex shift)
                {
                        this.shift = shift;
                }
                public PPTIndex Count { get; set; }
                public PPTIndex Value
                {
                        get
                        {
                                PPTIndex value = -1;
                                // Scans the non-background groups from last to first in GroupBy
                                // order and takes the first that has any visible item. The value
                                // is that group's first item number minus the shift, or -1 when
                                // nothing is visible.
                                var parentTextShape = Enumerable.Reverse(EntriesExShapes()).FirstOrDefault(entry => entry.Any(text => text.Shape.Visible == MsoTriState.msoTrue));
                                if (MelmeTor.Utils.IsNotNull(parentTextShape))
                                {
                                        value = parentTextShape.First().Index - Shift();
                                }
                                return value;
                        }
                        set
                        {
                                // Accepts 0 to Count - 1 and throws IndexOutOfRangeException
                                // otherwise, so Count must be loaded first.
                                ThrowUtils.ThrowIfTrue<IndexOutOfRangeException>(value < 0 || value >= Count, HarveyText.POWER_SETVALUE_INVALID, value, Count);
                                SetValue(value);
                        }
                }
                /// <summary>
                /// Holds the default presentation opened by FindTemplateInDefault; Clean disposes
                /// it.
                /// </summary>
                public PresentationResource PresentationResource { get; set; }

                private IGrouping<PPTIndex, EntryShape>[] Entries()
                {
                        return entries;
                }

                private void EntriesShapes(IGrouping<PPTIndex, EntryShape>[] entries)
                {
                        this.entries = entries;
                }

                private IGrouping<PPTIndex, EntryShape>[] EntriesExShapes()
                {
                        return entriesEx;
                }

                private void EntriesExShapes(IGrouping<PPTIndex, EntryShape>[] entriesEx)
                {
                        this.entriesEx = entriesEx;
                }

                private PPTIndex shift;
                private IGrouping<PPTIndex, EntryShape>[] entries;
                private IGrouping<PPTIndex, EntryShape>[] entriesEx;
        }
}
