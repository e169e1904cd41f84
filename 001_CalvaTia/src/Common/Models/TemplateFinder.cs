/*
 * Locates the shape that serves as a text template for a named placeholder, trying four sources in
 * a fixed order and returning the first hit. The placeholder is first matched by name among the
 * slide master shapes, then looked up through the library index for the configured library file,
 * then searched on the slides of an installed presentation under the application data folder. As a
 * last resort, any body placeholder in the slide master is taken. Each search logs its scope and
 * whether it found something. The PowerPoint API wrapper and the cache are injected by the
 * container during construction, so every search depends on the constructor having completed.
 */
namespace CalvaTia.Common.Models {
    using System;
    using System.Linq;
    
    using Microsoft.Office.Interop.PowerPoint;
    using PptApi;
    using PptApi.Extensions;
    using Library.Index;
    using Library.Commands;
    using Library.Models;
    using MelmeTor.Application.Deployment;
    using MelmeTor;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    
    public class TemplateFinder : MelmeTor.Model.Base {
        private CalvaTia.PptApi.PptApi pptApi;
        private CalvaTia.Library.Models.Cache cache;
        private string placeholderName;
        private string libraryFileName;
        private string installedFileName;
        
        /// <summary>
        /// The names are stored before ResolveDependencies runs, so they are already in place when
        /// the container fills the [Inject] properties PptApi and Cache, which the searches need.
        /// </summary>
        public TemplateFinder(MelmeTor.Model.Container container, string fileName, string placeholderName) {
            Container = container;
            SetPlaceholderName(placeholderName);
            SetLibraryFileName(fileName);
            // The installed file name can be changed afterwards through the public setter; it is
            // always combined with AppInfo.AppDataPath.
            InstalledFileName = "Templates.pptx";
            Container.ResolveDependencies(this);
        }
        
        public static readonly string DEFAULT_LIBRARY_FILE_NAME = "Default.pptx";
        
        public virtual Microsoft.Office.Interop.PowerPoint.Shape FindTemplate() {
            using(LogScope log = new LogScope(Logger, "Finding Template Placeholder", new object[] {
                        "Template"})) {
                // The null-coalescing chain short-circuits: once a source yields a shape, the
                // later sources are not searched. The result is null only if all four searches
                // return null.
                return this.FindTemplateInMaster() ?? (this.FindTemplateInLibrary() ?? (this.FindTemplateInInstalledFile() ?? this.FindDefaultTemplateInMaster()));
            }
        }
        
        public virtual Microsoft.Office.Interop.PowerPoint.Shape FindTemplateInMaster() {
            using(LogScope log = new LogScope(Logger, "Finding Template Placeholder in slide master", new object[] {
                        "Template",
                        this.PlaceholderName})) {
                // Matching uses the exact, case-sensitive string equality of the shape name, and
                // the first master shape with that name wins.
                Microsoft.Office.Interop.PowerPoint.Shape result = this.PptApi.AllSlideMasterShapes().FirstOrDefault(delegate(Microsoft.Office.Interop.PowerPoint.Shape x) {
                            return x.Name == this.PlaceholderName;
                        });
                Logger.Debug("Result Found: {0}", new object[] {
                            result.IsNotNull()});
                return result;
            }
        }
        
        public virtual Microsoft.Office.Interop.PowerPoint.Shape FindTemplateInLibrary() {
            // The resolver search is created before the log scope is opened so that the command
            // itself can be passed as the scope's logged argument.
            Library.Index.IndexEntryResolverSearch command = Container.Factory.Create<Library.Index.IndexEntryResolverSearch>(new object[] {
                        this.Container,
                        this.LibraryFileName,
                        this.PlaceholderName});
            using(LogScope log = new LogScope(Logger, "Finding Template Placeholder in Library File", new object[] {
                        "Template",
                        command})) {
                Library.Index.IndexEntry indexEntry = command.Resolve();
                // A fresh ShapeFinder loads the shape from the resolved index entry. When no entry
                // resolves, no finder is created and the result stays null.
                Microsoft.Office.Interop.PowerPoint.Shape result = indexEntry.IsNotNull() ? Container.Factory.Create<Library.Index.ShapeFinder>().LoadShape(
                            Container,
                            indexEntry) : null;
                Logger.Debug("Result Found: {0}", new object[] {
                            result.IsNotNull()});
                return result;
            }
        }
        
        public virtual Microsoft.Office.Interop.PowerPoint.Shape FindTemplateInInstalledFile() {
            Microsoft.Office.Interop.PowerPoint.Shape result = null;
            string filePath = System.IO.Path.Combine(AppInfo.AppDataPath, InstalledFileName);
            // The presentation is looked up before the log scope opens. It is null when the file
            // does not exist, which leaves the result null.
            Microsoft.Office.Interop.PowerPoint.Presentation presentation = this.Presentation(filePath);
            using(LogScope log = new LogScope(Logger, "Finding Template Placeholder in Default File", new object[] {
                        "Template",
                        filePath})) {
                Library.Index.ShapeFinder shapeFinder = Container.Factory.Create<Library.Index.ShapeFinder>();
                if (presentation.IsNotNull()) {
                    // Slides are scanned in collection order, and the first slide whose
                    // FindShapeByName returns a non-null shape supplies the result. Later slides
                    // are not searched after that.
                    result = presentation.Slides.Cast<Slide>().Select(delegate(Slide slide) {
                                return shapeFinder.FindShapeByName(
                                            slide,
                                            this.PlaceholderName);
                            }).FirstOrDefault(delegate(Microsoft.Office.Interop.PowerPoint.Shape x) {
                                return x.IsNotNull();
                            });
                }
                Logger.Debug("Result Found: {0}", new object[] {
                            result.IsNotNull()});
                return result;
            }
        }
        
        public Microsoft.Office.Interop.PowerPoint.Shape FindDefaultTemplateInMaster() {
            using(LogScope log = new LogScope(Logger, "Finding default Template Placeholder in slide master", new object[] {
                        "Template"})) {
                // The placeholder name plays no part here. This fallback takes whichever master
                // shape is first reported as a body placeholder.
                Microsoft.Office.Interop.PowerPoint.Shape result = this.PptApi.AllSlideMasterShapes().FirstOrDefault(x => x.IsBodyPlaceholder());
                Logger.Debug("Result Found: {0}", new object[] {
                            result.IsNotNull()});
                return result;
            }
        }
        
        /// <summary>
        /// Checks for the file on disk first, so a missing file returns null without consulting the
        /// cache. An existing file is served through the presentation cache.
        /// </summary>
        public virtual Microsoft.Office.Interop.PowerPoint.Presentation Presentation(string filename) {
            if (false == System.IO.File.Exists(filename)) {
                return null;
            }
            return this.Cache.PresentationCache.Presentation(filename);
        }
        
        [Inject]
        public CalvaTia.PptApi.PptApi PptApi {
            get {
                return this.pptApi;
            }
            set {
                this.pptApi = value;
            }
        }
        
        [Inject]
        public CalvaTia.Library.Models.Cache Cache {
            get {
                return this.cache;
            }
            set {
                this.cache = value;
            }
        }
        
        public string PlaceholderName {
            get {
                return this.placeholderName;
            }
        }
        
        private void SetPlaceholderName(string value) {
            this.placeholderName = value;
        }
        
        public string LibraryFileName {
            get {
                return this.libraryFileName;
            }
        }
        
        private void SetLibraryFileName(string value) {
            this.libraryFileName = value;
        }
        
        public string InstalledFileName {
            get {
                return this.installedFileName;
            }
            set {
                this.installedFileName = value;
            }
        }
    }
}
