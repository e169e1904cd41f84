/*
 * Keeps one style shape from the presentation's style layouts as a draggable tree node, together
 * with its display name, a preview bitmap and the commands offered for it.
 * CreateAndLoadPreviewImages runs synchronously. It exports the shape to a preview file in the
 * temp folder and loads that file into Image. The command list is built on first access from the
 * node's current Shape. Drag and drop and CommandInsertItem both lead to the insert-as-shape
 * command, while Nullify only drops the shape reference.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
//
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Media.Imaging;
using MelmeTor.Application.Localization;
//
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
//
using CalvaTia.Common.UI.DragAndDrop;
using CalvaTia.Library;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.Library.Publishing;
using IPowerPointApplication = CalvaTia.PptApi.PptApi;
using CalvaTia.WindowManagement.Models;
//
using CommandInsertStyleAsShape = CalvaTia.StylePainter.Commands.CommandInsertStyleAsShape;
using CommandApplyStyleToSimilar = CalvaTia.StylePainter.Commands.CommandApplyStyleToSimilar;
using CommandEditStyle = CalvaTia.StylePainter.Commands.CommandEditStyle;

namespace CalvaTia.StylePainter.Models
{
    //
    // Type<StyleTreeNode>                                                                           
    //
    public class StyleTreeNode : TreeNode, IDraggable
    {
        private ObservableCollection<CommandBase> pCommands;

        public StyleTreeNode(Container container, Shape shape, string name) : base(container, name)
        {
            this.Container = container;
            this.Name = name;            
            this.Shape = shape;
            // Image starts empty and is filled only when CreateAndLoadPreviewImages loads the
            // exported preview.
            this.Image = new DocObj<BitmapSource>(container);
            this.HasOverlayBorder = false;
            this.IsSelected.ForceNotifyOnValueChanged = true;
        }

        /// <summary>
        /// Builds a new insert-as-shape command for this node's Shape through the container factory
        /// each time, passing a callback that receives the inserted shape range.
        /// </summary>
        public CommandBase CreateDropCommand(RectF rect)
        {
            return Container.Factory.Create<CommandInsertStyleAsShape>(Container, Shape, new Action<Microsoft.Office.Interop.PowerPoint.ShapeRange>((shape) =>
            {
            }));
        }

        /** Is Synchronuos API call */
        public void CreateAndLoadPreviewImages()
        {
            // The export job is described by the PowerPoint version reported by the API, an empty
            // part path, the temp folder as output directory and a prototype entry with a custom
            // slide size and empty author and category.
            var api = Container.ComponentByType<IPowerPointApplication>();
            var exportJobDescription = new ExportJobDescription();
            exportJobDescription.PPTVersion = api.PPTVersion;
            exportJobDescription.PartPath = new PartPath();
            exportJobDescription.Dir = new DirectoryInfo(MelmeTor.Os.Folders.Temp);
            exportJobDescription.Prototype = new IndexEntry()                                                 
            {                    
                SlideSize = Microsoft.Office.Interop.PowerPoint.PpSlideSizeType.ppSlideSizeCustom,
                Author = String.Empty,
                Category = String.Empty,                
            };            
            var indexEntry = new IndexEntry();
            // As a style entry, the preview file is named after the title; a fresh Guid gives
            // every export its own preview file name in the temp folder.
            indexEntry.Type = IndexEntryType.Style;
            indexEntry.Title = Guid.NewGuid().ToString();
            var displayName = Path.Combine(exportJobDescription.Dir.FullName,
                                           new PreviewFileName(indexEntry).Name);
            // Deleting a leftover file with the same name means the load below can only read what
            // this export writes.
            if (File.Exists(displayName))
            {
                File.Delete(displayName);
            }
            var job = new ExportJobShape(exportJobDescription,
                                         this.Shape,
                                         indexEntry);
            // Run blocks until the export is done, so the preview file exists before it is loaded.
            job.Run();
            // Note, since we are in Task thread, it is ok to run a blocking call.            
            var processing = new ImageProcessing();
            // StylesDocument.CreatePreviewImagesJob queues this method once per style node, so
            // each node loads its own preview here.
            this.Image.Value = processing.Load(displayName);
        }

        /// <summary>
        /// Only the shape reference is cleared; Name, Image and any commands already built are
        /// kept.
        /// </summary>
        public void Nullify()
        {
            this.Shape = null;
        }

        public WindowContext WindowContext
        {
            get
            {
                // The cast goes through object because the static container type does not convert
                // to WindowContext directly, and it throws InvalidCastException when the container
                // is not one.
                return (WindowContext)(object)Container;
            }
        }

        public bool IsSupportingDragNDrop
        {
            get
            {
                return true;
            }
        }        

        object IDraggable.Image { get { return Image; } }
        public DocObj<BitmapSource> Image
        {
            get; set;
        }

        public bool HasOverlayBorder
        {            
            get; set;
        }

        public Shape Shape
        {
            get; set;
        }

        public String Name
        {
            get; set;
        }

        public ObservableCollection<CommandBase> Commands
        {
            get
            {
                // Built once per node: the three commands capture the Shape at first access, and
                // later changes to Shape do not rebuild them.
                if (pCommands.IsNull())
                {
                    pCommands = new ObservableCollection<CommandBase>();
                    // If any Create call throws, the exception is logged and the collection keeps
                    // the commands added before the failure; it is not rebuilt on later access,
                    // because pCommands is no longer null.
                    try
                    {
                        pCommands.Add(Container.Factory.Create<CommandApplyStyleToSimilar>(Container, Shape));
                        pCommands.Add(Container.Factory.Create<CommandInsertStyleAsShape>(Container, Shape));
                        pCommands.Add(Container.Factory.Create<CommandEditStyle>(Container, Shape));
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                }

                return pCommands;
            }
        }

        public CommandBase CommandInsertItem
        {
            get
            {
                // First throws InvalidOperationException when the collection holds no
                // insert-as-shape command, for example after its creation failed above.
                return Commands.OfType<CommandInsertStyleAsShape>().First();
            }            
        }
    }
}
