/*
 * Exports one PowerPoint shape as a PNG preview into the description's output directory and
 * returns the entry unchanged. Run names the file from the entry and guards against an existing
 * file. It counts the shapes, times the export, confirms the file now exists and logs the shape
 * name, count and milliseconds. RunMightTakeVeryLong flags exports on PowerPoint 2010 or older
 * with more than 100 shapes. AdjustImageSize and AnalyzeImage work on an exported file, and Run
 * calls neither.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Index;
using CalvaTia.Library.Interfaces;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Application.Localization;
using MelmeTor.Debugging;
using MelmeTor.IO;
using MelmeTor.Logging;
using MelmeTor.Media.Imaging;

namespace CalvaTia.Library.Publishing
{
    using Localization = CalvaTia.Library.Properties.Localization;
    public class ExportJobShape : IExportJob
    {
        private ExportJobDescription description;
        private Shape shape;
        private IndexEntry prototype;

        public ExportJobShape(
            ExportJobDescription description,
            Shape shape,
            IndexEntry entry)
        {
            Description = description;
            Shape = shape;
            Entry = entry;
        }

        public ExportJobDescription Description
        {
            get { return description; }
            set { description = value; }
        }

        public Shape Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        public IndexEntry Entry
        {
            get { return prototype; }
            set { prototype = value; }
        }

        public bool RunMightTakeVeryLong()
        {
            // Version 2010 with 150 shapes gives true; any version above 2010 gives false whatever
            // the count.
            return Description.PPTVersion <= PPTVersions.VERSION_2010 && 
                Shape.CountShapes() > 100;
        }

        public IndexEntry Run()
        {
            FileInfo file = new FileInfo(Path.Combine
                (Description.Dir.FullName, new PreviewFileName(Entry).Name));
            
            file.ThrowIfExists();

            // The count is taken before the export so the log line can report it next to the
            // timing.
            int shapeCount = Shape.CountShapes();
            TimeSpan time = Stopwatch.Call(() => ExportImage(Shape, file));
            file.ThrowIfNotExists();
            
            Logger.Debug(
                Localization.ExportedShape, 
                Shape.Name, shapeCount, (int) time.TotalMilliseconds);

            return Entry;
        }

        public void ExportImage(Shape shape, FileInfo file)
        {
            Shape.Export
                (file.FullName,
                 PpShapeFormat.ppShapeFormatPNG,
                 0, 0,
                 PpExportMode.ppClipRelativeToSlide);
        }

        public void AdjustImageSize(FileInfo file)
        {
            ImageProcessing processor = new ImageProcessing();
            BitmapSource image = processor.Load(file.FullName);
            // Both sides are scaled by 4/3, so 300×150 becomes 400×200; the cast truncates, so 100
            // becomes 133.
            BitmapSource resized = processor.Resize
                (image, (int) (image.Width * 4.0/3.0), (int) (image.Height * 4.0/3.0));

            // Saves to the same path, replacing the loaded file.
            processor.Save(resized, file.FullName);
        }

        public ImageHints AnalyzeImage(FileInfo file)
        {
            ImageProcessing processor = new ImageProcessing();
            BitmapSource image = processor.Load(file.FullName);
            byte[] bytes = processor.DecodeBgra32(image);
            ImageHints result = ImageHints.None;
            
            // Both checks read the same decoded BGRA32 bytes, so one file can carry White and
            // Transparent together.
            if (processor.HasMainlyWhite(bytes))
            {
                result |= ImageHints.White;
            }

            if (processor.HasTransparency(bytes))
            {
                result |= ImageHints.Transparent;
            }

            return result;
        }
    }
}
