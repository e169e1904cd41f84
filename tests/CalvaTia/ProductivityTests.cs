/*
 * Runs several add-in features end to end against a PowerPoint Application: each test builds a
 * presentation, starts a component container through Start, then runs a command or model and
 * checks the shapes, slides or licence state. Start registers the needed types and fills in-memory
 * preferences with a serial and an optional e-mail. It then adds the components and runs their
 * lifecycle in the fixed order BeforeInit, ResolveDependencies, Init, AfterInit. The licence
 * client resolver always throws, so no licence call succeeds. Licence state may still change after
 * Start returns, so tests poll it with WaitFor, and Boxes leaves its shapes selected for commands
 * that act on the selection.
 */
using System;
using System.Linq;
using System.Threading;
using CalvaTia.Alignment.Commands;
using CalvaTia.Alignment.Models;
using CalvaTia.Analytics.Models;
using CalvaTia.Colors.Commands;
using CalvaTia.Colors.Models;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Models;
using CalvaTia.ExcelLink.Commands;
using CalvaTia.ExcelLink.Models;
using CalvaTia.Limitations.Models;
using CalvaTia.Productivity.Commands;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Preferences;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MelmeTor.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using Container = MelmeTor.Model.Container;
using Limitations = CalvaTia.Limitations.Limitations;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace Tests.CalvaTia
{
    /// <summary>
    /// Each test makes its own Application and container; what they share is the Singleton
    /// ClassLoader that Start adds types to on every call.
    /// </summary>
    public class ProductivityTests
    {
        /// <summary>
        /// The components of these jobs made as SlideProof.CreateComponents makes them, over a stand-in host, and
        /// started as InitComponents starts them. The user holds the serial given and is registered unless no e-mail is given; the licence
        /// service's stand-in refuses every call. Components whose start needs WPF (the window contexts) fail their Init and are logged, as in a start.
        /// </summary>
        static Container Start(Application app, Func<Serial> serial, Type configuration = null, string email = "user@example.org")
        {
            // These types are added to the process-wide Singleton ClassLoader before any component
            // is created, and again on every later Start.
            foreach (var type in new[] { typeof(ObservedCommandCheckAllSlides), typeof(ObservedCommandWarningFix), typeof(ExcelLinkSourceTag) })
                Singleton<ClassLoader>.Instance.Add(type);
            SlideProofFeatures.Init();
            var container = new Container();
            // The preferences are backed by PreferencesMemory, so each Start holds no values
            // except the e-mail and serial set below.
            var prefs = new AppPreferences(container, new PreferencesMemory());
            // A null email leaves the e-mail preference unset, which the store configuration test
            // relies on to start unregistered.
            if (email != null) prefs.Set(Limitations.PREFERENCE_EMAIL, email);
            // The serial delegate is invoked exactly once, here, so a lambda that captures its
            // result sees the very serial whose string form is stored.
            prefs.Set(Limitations.PREFERENCE_SERIAL, serial().ToString());
            container.Components.AddNode(prefs);
            // SlideProof.InitConfiguration: the configuration preference chooses the customer configuration.
            global::MelmeTor.Model.Configurators.Configurators.InitConfigurators(container);
            // Only with a configuration type: it is registered and named in the preference, and
            // the Set must come before InitConfiguration, which is passed the preferences.
            if (configuration != null)
            {
                Singleton<ClassLoader>.Instance.Add(configuration);
                prefs.Set(global::CalvaTia.Configuration.Configuration.PREFERENCE_CONFIGURATION, configuration.Name);
                global::CalvaTia.Configuration.Configuration.InitConfiguration(container, prefs);
            }
            // Every creation of LicenseServiceClient3 throws EndpointNotFoundException, so any
            // licence call from Limitations fails as if the service could not be reached.
            container.Factory.Resolvers[typeof(LicenseServiceClient3)] = args => { throw new System.ServiceModel.EndpointNotFoundException("refused"); };
            container.Components.AddNode(new WorkerThreadPool(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.UiHub.UiHub>(container));
            container.Components.AddNode(container.Factory.Create<Limitations>(container));
            container.Components.AddNode(new global::CalvaTia.Analytics.Analytics(container));
            container.Components.AddNode(container.Factory.Create<CrashDetection>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.PptApi.PptApi>(container, app));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.WindowManagement.WindowManagement>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.Alignment.Alignment>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.Colors.Colors>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.Productivity.Productivity>(container));
            container.Components.AddNode(container.Factory.Create<global::CalvaTia.Settings.Settings>(container));
            // ResolveDependencies runs after every AddNode, so each component can find the others,
            // and before Init; the four passes cover all added components in this order.
            container.Components.BeforeInit(null);
            container.Components.ResolveDependencies(container);
            container.Components.Init();
            container.Components.AfterInit(null);
            return container;
        }

        /// <summary>
        /// Starts with a fresh trial serial and returns only once Limitations reports StateTrial;
        /// otherwise WaitFor fails after its timeout.
        /// </summary>
        static Container Start(Application app)
        {
            var container = Start(app, TrialCheckLimitedChecks.CreateSerial);
            // Polled rather than read once, because the state may change after Start returns.
            WaitFor(() => container.ComponentByType<Limitations>().State.Value is StateTrial);
            return container;
        }

        static Slide NewSlide(out Application app)
        {
            app = new Application();
            // A new presentation with one blank slide at position 1; app comes back through out so
            // tests can reach the window and its selection.
            return app.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
        }

        static Shape[] Boxes(Slide slide, params float[] leftTopWidthHeight)
        {
            // Each group of four values makes one rectangle: 12 values give 3 boxes, and a
            // trailing group shorter than four is dropped by the integer division.
            var shapes = Enumerable.Range(0, leftTopWidthHeight.Length / 4).Select(i => slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle,
                leftTopWidthHeight[4 * i], leftTopWidthHeight[4 * i + 1], leftTopWidthHeight[4 * i + 2], leftTopWidthHeight[4 * i + 3])).ToArray();
            // Select with msoTrue replaces the selection and msoFalse adds to it, so the first box
            // starts a new selection and all boxes end up selected, the first one first.
            foreach (var shape in shapes) shape.Select(shape == shapes[0] ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            return shapes;
        }

        static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 50 ms, about 5 seconds, then asserts the condition once
            // more so that a timeout fails the test.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            Assert.True(condition());
        }

        /// <summary>
        /// Runs once with a fresh trial serial and once with that serial turned expired with the
        /// Free feature set.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RefusedLicenceCheckKeepsTheSerialItFound(bool expired)
        {
            Application app;
            NewSlide(out app);
            Serial serial = null;
            // The lambda stores the serial it creates in serial, so the test can compare it with
            // the one Limitations holds afterwards.
            var limitations = Start(app, () => serial = expired ? TrialCheckLimitedChecks.CreateSerial().ToExpiredSerial(Features.ToFeatureSet(Features.Free))
                                                                : TrialCheckLimitedChecks.CreateSerial()).ComponentByType<Limitations>();

            // A refusal neither unlocks nor restarts the trial: the serial stays, the error is kept for the settings.
            WaitFor(() => limitations.State.Value.GetType() == (expired ? typeof(StateTrialExpired) : typeof(StateTrial)));
            // Compared by their string forms, the same form Start stored in the preferences.
            Assert.Equal(serial.ToString(), limitations.Serial.Value.ToString());
            Assert.Equal("Limitations.Error.Simple", limitations.LicenseState.ErrorText.Value.Id);
            // Only the expired serial limits the commands; a running trial does not.
            Assert.Equal(expired, limitations.CommandLimitations.IsLimited());
        }

        [Fact]
        public void TrialEndsWhenItsChecksAreUsedUp()
        {
            Application app;
            NewSlide(out app);
            var container = Start(app);
            var limitations = container.ComponentByType<Limitations>();
            // The token is noted before expiry to show that the trial's end keeps the same serial
            // token.
            uint token = limitations.Serial.Value.Token;

            // The check counter the analytics observer keeps for "check all slides" passes the trial's allowance.
            var analytics = container.ComponentByType<global::CalvaTia.Analytics.Analytics>();
            ((ObservedCommandCheckAllSlides)analytics.Types.First(t => t is ObservedCommandCheckAllSlides)).NumChecks.Value = (int)TrialCheckLimitedChecks.NUM_TRIAL_ACTIONS + 1;

            WaitFor(() => limitations.State.Value is StateTrialExpired);
            Assert.True(limitations.Serial.Value.IsTrialExpired);
            Assert.Equal(token, limitations.Serial.Value.Token);
            Assert.True(limitations.CommandLimitations.IsLimited());
        }

        [Fact]
        public void StoreConfigurationForcesRegistrationWithTheBuiltInEmail()
        {
            Application app;
            NewSlide(out app);
            // A store configuration type and a null e-mail, so the user starts unregistered.
            var container = Start(app, TrialCheckLimitedChecks.CreateSerial, typeof(global::CalvaTia.Configuration.IxdavelStore.IxdavelStoreDE), email: null);

            // An unregistered user starts at registration, which the store configuration fills in itself.
            var state = container.ComponentByType<Limitations>().State.Value as StateRegister;
            // Read without WaitFor: the registration state is already there when Start returns.
            Assert.NotNull(state);
            Assert.True(state.ForceRegistrationWithBuiltInEmail);
            Assert.NotNull(container.ComponentByType<global::CalvaTia.Configuration.IxdavelStore.IxdavelStoreDE>());
        }

        [Fact]
        public void SelectionAlignedLeftThenDistributedVertically()
        {
            Application app;
            var slide = NewSlide(out app);
            // Three boxes at (left, top, width, height) (140,100,50,40), (100,150,80,20) and
            // (300,400,40,60); the first, at left 140, is selected first.
            var shapes = Boxes(slide, 140, 100, 50, 40, 100, 150, 80, 20, 300, 400, 40, 60);
            var container = Start(app);

            // Align left is CommandAlign's layout over the attribute X.
            var attributeX = new ShapeX(container);
            // The wrapper's shapes come from the current selection and are kept only where the X
            // attribute applies.
            var selected = CommandAlignmentBase.CreateWrapperFromSelection(container, app).AllShapes.Where(attributeX.Has).ToArray();
            // The selection mode from the PptApi cache decides the alignment anchor, which here is
            // the first shape.
            new LayoutAlign(attributeX).Apply(selected, container.ComponentByType<global::CalvaTia.PptApi.PptApi>().SelectedShapesCache.SelectionMode);
            // A selection made in one go aligns to its first shape, not to the leftmost one.
            Assert.All(shapes, s => Assert.Equal(140f, s.Left));

            // Vertical distribution is built from the Y, Y1 and height attributes; Execute(null)
            // acts on the selection, still the three boxes, whose tops 100, 150 and 400 with
            // heights 40, 20 and 60 span 100 to 460, so the middle top becomes 140 + 120 = 260.
            var distribute = container.Factory.Create<CommandDistribute>(container, new LocalizedText("DistributeVertically"),
                new ShapeY(container), new ShapeY1(container), new ShapeHeight(container, true, true));
            distribute.Execute(null);
            // Top and bottom shapes stay; the middle one gets equal gaps: (460 - 100 - 120) / 2 = 120.
            Assert.Equal(new[] { 100f, 260f, 400f }, shapes.Select(s => s.Top));
        }

        [Fact]
        public void ThemeColourFromThePaletteFillsTheSelection()
        {
            Application app;
            var slide = NewSlide(out app);
            // Two 50-point squares, both left selected, so the fill reaches both.
            var shapes = Boxes(slide, 100, 100, 50, 50, 200, 100, 50, 50);
            var container = Start(app);

            // The fill palettes as PaletteGroup.UpdateCurrentPalette builds them for the slide's design.
            var palette = container.Factory.Create<ColorPaletteFactory>(container).CreateColorPalettes(app.ActivePresentation)[slide.Design.Name];
            var fill = container.Factory.Create<ShapeFillColor>(container);
            fill.SupportsNoColor = true;
            var palettes = container.Factory.Create<Palettes>(container, typeof(CommandColorFill), fill, palette.SchemeColors, palette.ShadedColors,
                palette.AdditionalColors, Singleton<global::CalvaTia.Colors.Comparer.PaletteSortingComparerDefault>.Instance);
            // The fifth entry of the first theme palette.
            var accent = palettes.AllColors.First(p => p.PaletteType == PaletteType.Theme).Commands[4];

            // Checking the entry applies its colour to the selected shapes.
            accent.SetIsCheckedImpl(true);
            // ARGB keeps red in bits 16 to 23 and blue in the low byte, while a shape's RGB keeps
            // red in the low byte, so those two bytes swap: ARGB 0xFF112233 gives 0x332211.
            int bgr = (int)(accent.Color.ARGB & 0xFF) << 16 | (int)(accent.Color.ARGB & 0xFF00) | (int)(accent.Color.ARGB >> 16 & 0xFF);
            Assert.All(shapes, s => Assert.Equal(bgr, s.Fill.ForeColor.RGB));
            Assert.True(accent.IsChecked);

            // With nothing selected no colour is applied, and the entry does not stay checked.
            app.ActiveWindow.Selection.Unselect();
            accent.SetIsCheckedImpl(true);
            Assert.False(accent.IsChecked);
        }

        [Fact]
        public void LinkedRangeIsReplacedByAPictureFromItsWorkbook()
        {
            Application app;
            var slide = NewSlide(out app);
            var linked = Boxes(slide, 120, 80, 144, 10)[0];
            // A new Guid in the name gives each run its own temporary workbook.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ProductivityTests-" + Guid.NewGuid() + ".xlsx");
            var excel = new Microsoft.Office.Interop.Excel.Application();
            // An empty workbook is saved and Excel is closed, so the update has to open the file
            // itself; the range A1:C4 is empty.
            excel.Workbooks.Add().SaveAs(path);
            excel.Quit();
            // The tag CommandExcelLink leaves on the shape it links (linking reads the OLE clipboard and needs WPF).
            new ExcelLinkSourceTag { FilePath = path, WorkSheetName = "Sheet1", Range = "A1:C4" }.Save(linked);
            // The container starts after the tag is saved, so the linked shape already carries it
            // when the update runs.
            var container = Start(app);

            var update = container.Factory.Create<CommandExcelUpdate>(container);
            // The update runs in the background; IsUpdateInProgress is polled until it turns
            // false, and only then is the file deleted.
            update.Execute(null);
            WaitFor(() => !update.IsUpdateInProgress.Value);
            System.IO.File.Delete(path);

            // The range's picture (3 columns x 48, 4 rows x 15) takes the old shape's place and width and its tag.
            var picture = slide.Shapes.Cast<Shape>().Single();
            Assert.Equal(MsoShapeType.msoPicture, picture.Type);
            Assert.Equal(new[] { 120f, 80f, 144f, 60f }, new[] { picture.Left, picture.Top, picture.Width, picture.Height });
            Assert.Equal("A1:C4", Tag.Load<ExcelLinkSourceTag>(picture).Range);
            // Running must be empty: no Excel instance stays open after the update.
            Assert.Empty(Microsoft.Office.Interop.Excel.Application.Running);
        }

        [Fact]
        public void SlidesSentToUnusedKeepTheirOrder()
        {
            Application app;
            NewSlide(out app);
            var presentation = app.ActivePresentation;
            // After the blank slide, four slides use the master's second custom layout and each
            // first shape gets a title, giving blank, one, two, three, four.
            foreach (var title in new[] { "one", "two", "three", "four" })
                presentation.Slides.AddSlide(presentation.Slides.Count + 1, presentation.SlideMaster.CustomLayouts[2]).Shapes[1].TextFrame.TextRange.Text = title;
            // Slides 3 and 4 are "two" and "three".
            presentation.Slides.Range(new[] { 3, 4 }).Select();
            var container = Start(app);

            // The command acts on the selected slides; afterwards the order is blank, one, four,
            // two, three, so skipping three slides leaves the moved pair.
            container.CommandByType<CommandSendToUnused>().Execute(null);
            // The two slides moved into the unused section, which ends the deck, in their order.
            Assert.Equal(new[] { "two", "three" }, presentation.Slides.Cast<Slide>().Skip(3).Select(s => s.Shapes[1].TextFrame.TextRange.Text));
            // The last section, indexed by SectionProperties.Count, holds exactly the two moved
            // slides.
            Assert.Equal(2, presentation.SectionProperties.SlidesCount(presentation.SectionProperties.Count));
        }

        [Fact]
        public void TextBoxMarginsSetToZero()
        {
            Application app;
            var slide = NewSlide(out app);
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 100, 100, 200, 40);
            box.TextFrame.TextRange.Text = "a note";
            box.Select();
            var container = Start(app);
            // The default margin is checked to be non-zero first, so the zero check below proves
            // that the command changed it.
            Assert.NotEqual(0f, box.TextFrame2.MarginLeft);

            container.Factory.Create<CommandTextBoxMarginZero>(container).Execute(null);
            var frame = box.TextFrame2;
            // All four margins are read through TextFrame2.
            Assert.Equal(new[] { 0f, 0f, 0f, 0f }, new[] { frame.MarginLeft, frame.MarginTop, frame.MarginRight, frame.MarginBottom });
        }
    }
}
