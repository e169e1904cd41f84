using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Math;
using static MelmeTor.Threading.Tasks;
using MelmeTor.UI.ViewManager;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.Common.Tasks;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.Configuration.CYREFEN.Models;
using CalvaTia.Library;
using CalvaTia.Library.Index;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;

namespace CalvaTia.Configuration.CYREFEN.Commands
{
    public class CommandCopyright : CommandCustomBase
    {
        /// <summary>
        /// Restricts the index search to entries that come from this file.
        /// </summary>
        public static readonly string COPYRIGHTS_FILE = "Branding/Copyright.xml";
        /// <summary>
        /// Format for the inserted shape's name: {0} is the country, {1} the language, so country
        /// "X" with language "de" gives "evvotix_copyright_X_de".
        /// </summary>
        public static readonly string COPYRIGHT_PLACEHOLDER = "evvotix_copyright_{0}_{1}";

        private PptToScreenConverter pptToScreenConverter;
        private PptApi.PptApi pptApi;
        private Library.Library library;

        /// <summary>
        /// Used as the initial country only when the library titles contain it as a key; otherwise
        /// the country starts empty.
        /// </summary>
        public string DefaultCountry = "DestinationCountry - FOH";

        public CommandCopyright(Container container)
            : base(container, CommandBaseExtensions.IconId<CommandCopyright>())
        {
            // Must come before the converter is created, since that reads the injected PptApi.
            Container.ResolveDependencies(this);
            ExecuteConditions = new ActiveWindowContextCondition(container).ToScalarArray();

            PptToScreenConverter = new PptToScreenConverter(PptApi);
        }

        protected override void ExecuteCore(object value)
        {
            PptApi.StartUndo(Title.ToString());

            var master = PptApi.Application.ActivePresentation.SlideMaster;
            var copyrights = ExtractCopyrightsFromMaster(master);
            var copyright = copyrights.FirstOrDefault();
            var anchorPosition = CalculateAnchorPosition(master, copyright);
            var model = CalculateModel(copyright);

            if (model.IsNotNull())
            {
                ShowWindow(model, anchorPosition);
            }
            else
            {
                ShowPreconditionMessage(ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE);
            }
        }

        public virtual IEnumerable<Shape> ExtractCopyrightsFromMaster(Master master)
        {
            // ToArray takes a fixed list, so deleting these shapes later does not iterate the live
            // Shapes collection.
            return master.Shapes.ToEnumerable<Shape>(true).Where(shape => CopyrightModel.IsCopyright(shape)).ToArray();
        }

        public virtual PointF CalculateAnchorPosition(Master master, Shape copyright)
        {
            // Fallback in slide points: a 960 by 540 master gives (192, 490), a fifth across and
            // 50 above the bottom edge.
            var position = new PointF(master.Width/5, master.Height - 50);

            if (copyright.IsNotNull())
            {
                // Places the anchor a sixth into the shape and just above it: Left 100, Width 300,
                // Top 500 gives (150, 485).
                position = new PointF(copyright.Left + copyright.Width/6, copyright.Top - 15);
            }

            return PptToScreenConverter.Convert(position);
        }

        public virtual CopyrightModel CalculateModel(Shape copyright)
        {
            CopyrightModel result = null;

            var allCopyrightTitles = FindAllCopyrightTitlesInLibrary();

            if (allCopyrightTitles.Any())
            {
                var countryAndLanguages = ToCountryAndLanguage(allCopyrightTitles);
                // Every known country maps to its languages; the language starts empty until a
                // shape name supplies one.
                var country = countryAndLanguages.ContainsKey(DefaultCountry) ? DefaultCountry : string.Empty;
                var language = string.Empty;

                // Only a shape name that parses like a library title, with at least three
                // quote-separated parts, sets country and language; other names keep the defaults.
                if (copyright.IsNotNull() && copyright.Name.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries).Length > 2)
                {
                    // The shape name goes through the same trimming, stripping and splitting as a
                    // library title: its first part is the country and its third part the
                    // language.
                    var countryAndLanguage = ToCountryAndLanguage(copyright.Name.ToScalarArray()).FirstOrDefault();

                    country = countryAndLanguage.Key;
                    language = countryAndLanguage.Value.First();
                }

                result = new CopyrightModel(Container, countryAndLanguages)
                {
                    Country = country,
                    Language = language,
                };

                // Edits made in the callout come back through this handler and rewrite the master.
                result.PropertyChangedInit += OnModelPropertyChanged;
            }

            return result;
        }

        public virtual IEnumerable<string> FindAllCopyrightTitlesInLibrary()
        {
            var file = SearchTermBuilder.BuildUnquoted(IndexEntry.FIELD_FILE, COPYRIGHTS_FILE);
            // Both title filters must match because of the And mode, so only titles carrying the
            // zero-width-space-and-brace markers are found.
            var name = new FilterNode(Container, 
                                      new FilterFieldString(Container, IndexEntry.FIELD_TITLE, "\u200b{"), 
                                      new FilterFieldString(Container, IndexEntry.FIELD_TITLE, "}\u200b"))
            {
                Mode = FilterMode.And
            };
            
            var indexEntries = Library.Index.Find(file, name);
            var titles = indexEntries.Select(entry => entry.Title)
                                     .ToArray();

            return titles;
        }

        public virtual Dictionary<string, IEnumerable<string>> ToCountryAndLanguage(IEnumerable<string> titles)
        {
            // Each title must split on '"' into at least three non-empty parts once trimmed and
            // stripped: an inner text A"x"b yields country A and language b, and titles sharing a
            // country merge into one key listing all their languages.
            return titles.Select(title => title.Trim()).Select(title => title.StripBegin("\u200b{").StripEnd("}\u200b").Trim())
                         .GroupBy(title => title.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries)[0],
                                  title => title.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries)[2])
                         .ToDictionary(group => group.Key, group => group.ToEnumerable<string>(false));
        }

        public virtual void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var copyrightModel = sender as CopyrightModel;

            // Runs on any property change, but only once a language is set, so a country change
            // alone with no language leaves the master untouched.
            if (copyrightModel.Language.IsNotNull())
            {
                var master = PptApi.Application.ActivePresentation.SlideMaster;
                var copyrights = ExtractCopyrightsFromMaster(master);

                DeleteCopyrights(copyrights);

                var copyrightName = string.Format(COPYRIGHT_PLACEHOLDER, copyrightModel.Country, copyrightModel.Language);

                InsertCopyright(master, copyrightName);
            }
        }

        public virtual void DeleteCopyrights(IEnumerable<Shape> copyrights)
        {
            // The deletion runs inside a Retry node and is processed in slices on the UI thread.
            var nodeDelete = Container.Factory.Create<Node>(Container, 
                                                            new Retry(Container, 
                                                            new Invoke(Container, () => copyrights.ForEach(shape => shape.Delete()))));
            ProcessSlicedInUiThread(nodeDelete);
        }

        public virtual void InsertCopyright(Master master, string copyrightName)
        {
            var copyright = new DocObj<Shape>(Container);
            var cliped = new DocObj<ShapeRange>(Container);
            var nodePaste = Container.Factory.Create<Node>(
                Container, 
                new Invoke(Container, () => PptApi.Application.ActiveWindow.View.PasteSpecial(PpPasteDataType.ppPasteEnhancedMetafile, Microsoft.Office.Core.MsoTriState.msoFalse)),
                new TaskCopyPaste(Container, copyright, cliped, master.Shapes), 
                new Invoke(Container, () => copyright.Data.Name = copyrightName), 
                new TaskCopyPaste(Container, copyright, cliped, master.Shapes), 
                new ClearClipboard(Container), 
                new MelmeTor.Threading.Tasks.GC(Container));

            ProcessSlicedInUiThread(nodePaste);
        }

        public virtual void ShowWindow(CopyrightModel content, PointF anchorPosition)
        {
            // The callout opens above its anchor point with the model as content; modeless display
            // leaves the presentation usable while it is open.
            var calloutModel = new CalloutModel(Container)
            {
                Content = content,
                CalloutAnchor = CalloutAnchor.Bottom,
                AnchorPosition = anchorPosition,
                ToolTip = Texts.Description<CopyrightModel>()
            };
            Container.ComponentByType<ViewRegistry>().Show(calloutModel, WindowShowMode.Modeless);
        }

        public PptToScreenConverter PptToScreenConverter
        {
            get { return pptToScreenConverter; }
            set { pptToScreenConverter = value; }
        }

        [Inject]
        public PptApi.PptApi PptApi
        {
            get { return pptApi; }
            set { pptApi = value; }
        }

        [Inject]
        public Library.Library Library
        {
            get { return library; }
            set { library = value; }
        }
    }
}
