/*
 * Sets up one variant of the add-in by registering configurators and building its own command set
 * on top of the base Configuration. The constructor fills Items with configurators that set
 * preferences, hide or disable components, adjust the ribbon, remove some productivity command
 * groups and add four new ones. Init and InitCommands create the commands once, appending
 * insert-menu, placeholder, alignment, slide-insert and miscellaneous commands after the base
 * ones. AfterInit then initialises the insert menus. The four group providers call InitCommands
 * themselves when Commands is still empty, so they work whether the ribbon asks for them before or
 * after Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Alignment;
using CalvaTia.Alignment.Commands;
using CalvaTia.Alignment.Models;
using CalvaTia.AutoUpdate;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.FormatPainter.Commands;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Placeholder.Commands;
using CalvaTia.Productivity.Commands;
using CalvaTia.Ribbon;
using CalvaTia.Ribbon.Modifiers;
using CalvaTia.Configuration;
using CalvaTia.Configuration.Configurators;
using CalvaTia.Configuration.CYREFEN.Commands;
using CalvaTia.Configuration.CYREFEN.Comparer;
using CalvaTia.Configuration.CYREFEN.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model.Configurators;
using MelmeTor.Patterns;

namespace CalvaTia.Configuration.CYREFEN {
    public class CYREFEN : CalvaTia.Configuration.Configuration {
        /// <summary>
        /// Pane title handed to SetPaneTitle, the first configurator in the constructor's list.
        /// </summary>
        public static readonly string PANE_TITLE = w.axo(1580196064);

        /// <summary>
        /// Eighteen palette names, stored under the custom-colour-names preference in the order
        /// listed here.
        /// </summary>
        public static readonly string[] _customColorNames = new string[] {
            w.axo(1580196093),   // CustomColor13
            w.axo(1580195853),   // CustomColor4
            w.axo(1580195871),   // CustomColor5
            w.axo(1580195880),   // CustomColor6
            w.axo(1580195901),   // CustomColor7
            w.axo(1580195906),   // CustomColor8
            w.axo(1580195933),   // CustomColor9
            w.axo(1580195937),   // CustomColor10
            w.axo(1580195954),   // CustomColor11
            w.axo(1580196236),   // CustomColor22
            w.axo(1580196241),   // CustomColor23
            w.axo(1580196262),   // CustomColor24
            w.axo(1580196265),   // CustomColor25
            w.axo(1580196284),   // CustomColor26
            w.axo(1580196301),   // CustomColor27
            w.axo(1580196319),   // CustomColor28
            w.axo(1580196323),   // CustomColor29
            w.axo(1580196343)    // CustomColor30
        };

        /// <summary>
        /// Items receives the configurators in this exact order. The four AddCommandGroupAfterInit
        /// entries hold method groups (CommandGroupLine, CommandGroupFormat and so on), so those
        /// methods run only when the group is requested, not while this constructor runs.
        /// </summary>
        public CYREFEN(MelmeTor.Model.Container container)
          : base(container) {
            // AdditionalResourcesConfigurator gets the same string as the configuration preference
            // set just below. SetAlignmentGroupNames gets a one-element array built by inserting a
            // second string into a format string.
            Items.AddRange(new IConfigurator[] {
                new SetPaneTitle(PANE_TITLE),
                new SetPreference<string>(container, CalvaTia.Configuration.Configuration.PREFERENCE_CONFIGURATION, w.axo(1580196768) /*configCYREFEN.ini*/),
                new SetPreference<bool>(container, CalvaTia.Alignment.Alignment.PREFERENCE_THINK_CELL_COMPATIBILITY_MODE, false),
                new SetPreference<bool>(container, DefaultContent.PREFERENCE_INSTALL_DEFAULT_CONTENT, false),
                new SetPreference<bool>(container, NotifierCheckReminderModel.PREFERENCE_DONT_SHOW_THIS_AGAIN, true, false),
                new SetPreference<string[]>(container, ColorPaletteFactory.PREFERENCE_CUSTOM_COLORS_NAMES, _customColorNames, new string[0]),
                new SetPreferenceUnsubscribe(container),
                // No metrics
                new RemoveSetting(Analytics.Analytics.PREFERENCE_ANALYTICS_ENABLED),
                // No update
                new DisableComponentSettings(typeof(AutoUpdate.AutoUpdate)),
                // No tab RibbonEvvotix
                new DisableComponentSettings(typeof(Ribbon.Ribbon)),
                // Required for Ribbon Icon templates
                new SetProofingOptionBool(container, w.axo(1580196790) /* MaintainAttachedFormatting */, true),
                // Add TAB SlideProof
                new AddRibbonModifier(
                    new RibbonModifierAddTab( LoadRibbon<CYREFEN> )
                ),
                // Remove default Ribbon
                new ReplaceSlideProofRibbon(w.axo(1580196820) /* undefined */),
                new IconPrefix( w.axo(1580196838) ),
                // Remove unnecessary command groups
                new RemoveProductivityCommandGroup(w.axo(1580196842) /* Presentation */),
                new RemoveProductivityCommandGroup(w.axo(1580196863) /* HeaderFooter */),
                new RemoveProductivityCommandGroup(w.axo(1580196621) /* Browse */),
                new RemoveProductivityCommandGroup(w.axo(1580196625) /* Notes */),
                new RemoveProductivityCommandGroup(w.axo(1580196647) /* DocumentModernizer */),
                new RemoveProductivityCommandGroup(w.axo(1580196660) /* SlideMasterRepair */),
                new RemoveProductivityCommandGroup(w.axo(1580182795) /* DiagramRepair */),
                new RemoveProductivityCommandGroup(w.axo(1580196671) /* SlideLinkFix */),
                new RemoveProductivityCommandGroup(w.axo(1580196685) /*  OfficeImageContentRepair */),
                new AddCommandGroupAfterInit(w.axo(1580196689) /* Line */, CommandGroupLine),
                new AddCommandGroupAfterInit(w.axo(1580196709) /* Format */, CommandGroupFormat),
                new AddCommandGroupAfterInit(w.axo(1580196712) /* AlignmentBar */, CommandGroupAlignment),
                new AddCommandGroupAfterInit(w.axo(1580196730) /* Text */, CommandGroupText),
                // The Productivity template IdMappings.ini uses another template name installed in same folder
                new DefaultTemplateFinderInstalledFileName(w.axo(1580195977) /* QLGStructures.potx */),
                // Change menu Visible property
                new SetCommandProperty<CommandAddFootnote>(w.axo(1580196031) /* Visible */, false),
                new SetPalettesSortingComparer(Singleton<PaletteSortingComparerBRASAFEN>.Instance),
                // Required for deploying additional resources
                new AdditionalResourcesConfigurator(w.axo(1580196768) /* configCYREFEN.ini */),
                // Typically, we pass a list of the main shapes to align with
                new SetAlignmentGroupNames( new String [] {
                    String.Format(w.axo(1580196042) /* Main{0} */, w.axo(1580179598))
                } )
            });
        }

        /// <summary>
        /// base.Init runs first, so whatever it sets up already exists before InitCommands adds
        /// this variant's commands.
        /// </summary>
        public override void Init() {
            base.Init();
            // InitCommands is guarded by Commands.None(), so a later call from a command-group
            // provider adds nothing again.
            InitCommands();
        }

        /// <summary>
        /// AfterInit needs Commands to be filled already. If InitCommands has not run, OfType finds
        /// no CommandMenuInsert and the loop does nothing.
        /// </summary>
        public override void AfterInit(MelmeTor.Application.Deployment.Session e) {
            base.AfterInit(e);
            // Only the two commands from CreateInsertMenuCommands are CommandMenuInsert here, so
            // each of them gets its Init after the base AfterInit has finished.
            foreach (var commandMenuInsert in Commands.OfType<CommandMenuInsert>()) {
                commandMenuInsert.Init();
            }
        }

        /// <summary>
        /// Commands are built only while the list is empty, so the method can be called from Init
        /// and from every group provider without duplicating entries. The base commands come first,
        /// then the six groups in the order below. That order is the order the commands appear in
        /// Commands.
        /// </summary>
        public override void InitCommands() {
            if (Commands.None()) {
                base.InitCommands();
                Commands.AddRange(CreateInsertMenuCommands());
                Commands.AddRange(CreateChartPlaceholderCommands());
                Commands.AddRange(CreateSharepointPlaceholderCommands());
                Commands.AddRange(CreateAlignmentCommands());
                Commands.AddRange(CreateInsertSlideCommands());
                Commands.AddRange(CreateMiscellaneousCommands());
            }
        }

        /// <summary>
        /// Each insert-menu command gets the same string as both its identifier and its icon id.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CreateInsertMenuCommands() {
            return new CommandMenuInsert[] {
                Container.Factory.Create<CommandMenuInsert>(
                    Container, w.axo(1580196096) /* Graphik_empty */, new MelmeTor.Model.IconId(w.axo(1580196096)) ), 
                Container.Factory.Create<CommandMenuInsert>(
                    Container, w.axo(1580196119) /* Graphic_tick_label */, new MelmeTor.Model.IconId(w.axo(1580196119)) )
            };
        }

        /// <summary>
        /// Two insert commands for the chart prefix, plus one navigate and one remove command.
        /// Navigate and remove take only the prefix, so they act on every placeholder of that
        /// prefix.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CreateChartPlaceholderCommands() {
            return new MelmeTor.Model.Commands.CommandBase[] {
                    CreateInsertPlaceholderCommand( w.axo(1580196132) /* Chart */, w.axo(1580184363) /* Logo */, new MelmeTor.Model.IconId(w.axo(1580196138) /* Logo40x10 */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196132) /* Chart */, w.axo(1580196162) /* Source */, new MelmeTor.Model.IconId(w.axo(1580196179) /* Source */) ),
                    CreateNavigatePlaceholderCommand( w.axo(1580196132) /* Chart */ ),
                    CreateRemovePlaceholderCommand( w.axo(1580196132) /* Chart */ )
            };
        }
        /// <summary>
        /// Eight insert commands share the Sharepoint prefix. They are followed by a single
        /// navigate command and a single remove command keyed on that prefix.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CreateSharepointPlaceholderCommands() {
            return new MelmeTor.Model.Commands.CommandBase[] {
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580197508) /* Disclaimer */, new MelmeTor.Model.IconId(w.axo(1580197508) /* Disclaimer */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580197512) /* Draft */, new MelmeTor.Model.IconId(w.axo(1580197512) /* Draft */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580183426) /* Context */, new MelmeTor.Model.IconId(w.axo(1580183426) /* Context */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580197533) /* Submission */, new MelmeTor.Model.IconId(w.axo(1580197533) /* Submission */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580197537) /* YES */, new MelmeTor.Model.IconId(w.axo(1580197537) /* YES */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580197557) /* NO */, new MelmeTor.Model.IconId(w.axo(1580197557) /* NO */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580197574) /* NA */, new MelmeTor.Model.IconId(w.axo(1580197574) /* NA */) ),
                    CreateInsertPlaceholderCommand( w.axo(1580196214) /* Sharepoint */, w.axo(1580197589) /* Treatment */, new MelmeTor.Model.IconId(w.axo(1580197589) /* Treatment */) ),
                    CreateNavigatePlaceholderCommand( w.axo(1580196214) /* Sharepoint */ ),
                    CreateRemovePlaceholderCommand( w.axo(1580196214) /* Sharepoint */ )
            };
        }

        /// <summary>
        /// Each command pairs a localized label and icon with a SnapDirection. The snap direction
        /// passed is the value given in each call, whatever the label says.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CreateAlignmentCommands() {
            return new MelmeTor.Model.Commands.CommandBase[] {
                    CreateAlignCommand( new MelmeTor.Application.Localization.LocalizedText(w.axo(1580197594) /* AlignToMax */), new MelmeTor.Model.IconId(w.axo(1580197616) /* AlignToMax */), SnapDirection.ToMin ),
                    CreateAlignCommand( new MelmeTor.Application.Localization.LocalizedText(w.axo(1580197389) /* AlignToMin */), new MelmeTor.Model.IconId(w.axo(1580197412) /* AlignToMin */), SnapDirection.ToMax )
            };
        }
        /// <summary>
        /// Ids 2, 3, 4 and 6 each become one CommandInsertSlide that looks up the library slide
        /// with that id.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CreateInsertSlideCommands() {
            return new MelmeTor.Model.Commands.CommandBase[] {
                    CreateInsertSlideCommand( 2 ),
                    CreateInsertSlideCommand( 3 ),
                    CreateInsertSlideCommand( 4 ),
                    CreateInsertSlideCommand( 6 )
            };
        }

        /// <summary>
        /// The Draft insert passes an empty prefix, so its command name is just the placeholder
        /// text (see CreateInsertPlaceholderCommand). The last three commands come straight from
        /// the factory with no extra setup.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CreateMiscellaneousCommands() {
            return new MelmeTor.Model.Commands.CommandBase[] {
                    CreateInsertPlaceholderCommand( w.axo(1580197426) /* Copy */, w.axo(1580197452) /* Disclaimer */, new MelmeTor.Model.IconId(w.axo(1580197452) /* Disclaimer */) ),
                    CreateInsertPlaceholderCommand( string.Empty,        w.axo(1580185579) /* Draft */,      new MelmeTor.Model.IconId(w.axo(1580185579) /* Draft */ ) ),
                    CreateInsertPlaceholderCommand( w.axo(1580197426) /* Copy */, w.axo(1580197458) /* Treatment */,  new MelmeTor.Model.IconId(w.axo(1580197458) /* Treatment */ ) ),

                    Container.Factory.Create<CommandHelpBRASAFEN>(Container),
                    Container.Factory.Create<CommandRemoveUnusedMasterLayouts>(Container),
                    Container.Factory.Create<CommandCopyright>(Container)
            };
        }

        /// <summary>
        /// prefixPlaceholder may be null or empty. Example: ("", "Draft") gives name "Draft", while
        /// a non-empty prefix formats the name from text and prefix in that order. The label always
        /// formats prefix first, then text, even when the prefix is empty.
        /// </summary>
        private MelmeTor.Model.Commands.CommandBase CreateInsertPlaceholderCommand(string prefixPlaceholder, string placeholderText, MelmeTor.Model.IconId iconId) {
            string name = string.IsNullOrEmpty(prefixPlaceholder) ? placeholderText : string.Format( w.axo(1580197484), placeholderText, prefixPlaceholder);
            var result = Container.Factory.Create<CommandInsertSpPlaceholder>(
                Container,
                new MelmeTor.Application.Localization.LocalizedText(string.Format(w.axo(1580197500) /* Insert {0} {1} placeholder */, prefixPlaceholder, placeholderText)),
                iconId,
                name,
                true);
            // Stack layout is set on the inner command before wrapping, because callers only get
            // the wrapper back.
            result.LayoutHints = LayoutHints.Stack;
            // The caller receives a CommandCustomOnOffWrapper around the insert command, so
            // Commands holds the wrapper, not a CommandInsertSpPlaceholder.
            return Container.Factory.Create<MelmeTor.Model.Commands.CommandCustomOnOffWrapper>(Container, result);
        }
        // Navigate
        private MelmeTor.Model.Commands.CommandBase CreateNavigatePlaceholderCommand(string placeholderText) {
            // Both the label and the icon id are formatted from the prefix that callers pass as
            // placeholderText. The same string is also the command's target key.
            return Container.Factory.Create<CommandNavigateSpPlaceholder>(
                Container,
                new MelmeTor.Application.Localization.LocalizedText(string.Format(w.axo(1580197782), placeholderText)),
                new MelmeTor.Model.IconId(string.Format(w.axo(1580197807), placeholderText)),
                placeholderText);
        }
        // Remove
        private MelmeTor.Model.Commands.CommandBase CreateRemovePlaceholderCommand(string placeholderText) {
            // Built the same way as the navigate command: label and icon formatted from the
            // prefix, with the prefix as the key of the placeholders to remove.
            return Container.Factory.Create<CommandRemoveSpPlaceholderFromPresentation>(
                Container,
                new MelmeTor.Application.Localization.LocalizedText(string.Format(w.axo(1580197821), placeholderText)),
                new MelmeTor.Model.IconId(string.Format(w.axo(1580197840), placeholderText)),
                placeholderText);
        }
        /// <summary>
        /// A new SlideLayout is made for each command. The same instance feeds the snapping points
        /// through the CalculateSnappingPoints method group and the column width in the
        /// AlignmentExecuted handler, so both use one layout calculation.
        /// </summary>
        private MelmeTor.Model.Commands.CommandBase CreateAlignCommand(MelmeTor.Application.Localization.LocalizedText name,
                                               MelmeTor.Model.IconId iconId,
                                               SnapDirection direction) {
            // SlideLayout keeps no state, so sharing this instance between the snap delegate and
            // the closure below cannot make them disagree.
            SlideLayout slideLayout = new SlideLayout();
            // Now configure the alignment command to align selected shapes.
            var result = Container.Factory.Create<CommandAlign>(
                 Container,
                 name,
                 iconId,
                 new ShapeX(Container),
                 new LayoutSnap(new ShapeX(Container), slideLayout.CalculateSnappingPoints, direction));
            // After each alignment, the aligned shape stores the column width computed from all
            // shapes in the event as an add-in property string under TAG_COLUMN_WIDTH.
            result.AlignmentExecuted +=
                (sender, e) => {
                    // Register current column width in the pptx as AddIn property
                    e.Shape.RegisterAsAddInProperty(Properties.Resources.TAG_COLUMN_WIDTH, slideLayout.CalculateColumnWidth(e.Shapes).ToString());
                };
            // The handler is attached before return, so every alignment run through this command
            // records the column width.
            return result;
        }
        /// <summary>
        /// Creates a command that inserts the library slide with the given id
        /// into the current presentation.
        /// </summary>
        /// <param name="oslideId">The id of the slide to insert</param>
        private MelmeTor.Model.Commands.CommandBase CreateInsertSlideCommand(int oslideId) {
            // Example with id 3: the label and the icon id are both formatted with 3.
            // IndexEntryResolverSearch then looks in the library index under the given field for
            // the condition formatted with 3.
            CommandInsertSlide command_CommandInsertSlide = Container.Factory.Create<CommandInsertSlide>(
                Container,
                new MelmeTor.Application.Localization.LocalizedText(string.Format( w.axo(1580197856) /* Slide {0} */, oslideId)),
                new MelmeTor.Model.IconId(string.Format(w.axo(1580197638) /* portrait_{0} */, oslideId)),
                new IndexEntryResolverSearch(
                    Container,
                    w.axo(1580186412) /* oSlide */,
                    string.Format(w.axo(1580197660) /* = {0} */, oslideId)));
            // The command's type is CommandInsertSlide, but it is returned as CommandBase so it
            // fits the arrays of the Create* methods.
            return command_CommandInsertSlide;
        }
        /// <summary>
        /// Called through AddCommandGroupAfterInit. If Commands is still empty, InitCommands runs
        /// first so that the lookups below can find this variant's commands.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CommandGroupFormat() {
            // Commands.None() is the same guard InitCommands uses, so calling it here cannot add a
            // second set.
            if ( Commands.None() ) {
                InitCommands();
            }
            // Two commands are looked up by type and one by id. The array order is the order
            // handed back for the Format group.
            return new MelmeTor.Model.Commands.CommandBase[] {
                Container.CommandByType<CommandToggleFormatPainter>(),
                Container.CommandByType<CommandCropPicture>(),
                // Clear formatting without focus issues.
                Container.CommandById(w.axo(1580197665) /* CommandClearFormatting */)
            };
        }
        /// <summary>
        /// Same lazy initialisation as CommandGroupFormat, then a fixed list for the AlignmentBar
        /// group.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CommandGroupAlignment() {
            // Without this call, lookups made before Init would run against a container that lacks
            // this variant's commands.
            if ( Commands.None() ) {
                InitCommands();
            }
            // Lookups by id and by type are mixed, and the array order is the order of the group
            // as returned.
            return new MelmeTor.Model.Commands.CommandBase[] {
                Container.CommandById(w.axo(1580179559)   /* CommandSelectSimilarShapes */),
                Container.CommandById(w.axo(1580179529)   /* CommandPowerPointSend */),
                Container.CommandById(w.axo(1580179478)   /* CommandPowerPointCopyAsPicture */),
                Container.CommandById(w.axo(1580179711)   /* CommandPowerPointPaste */),
                Container.CommandById(w.axo(1580179840)   /* CommandPowerPointCopy */),
                Container.CommandById(w.axo(1580179505)   /* CommandPowerPointCut */),
                Container.CommandById(w.axo(1580179942) /* CommandObjectsBringToFront */ ),
                Container.CommandById(w.axo(1580179744) /* CommandObjectsSendToBack */ ),
                Container.CommandById(w.axo(1580179830) /* CommandObjectsHideAnimationData */ ),
                Container.CommandById(w.axo(1580179712) /* CommandObjectsHide */ ),
                Container.CommandById(w.axo(1580179784) /* CommandObjectsShow */ ),
                Container.CommandById(w.axo(1580181131) /* CommandSuperSizeRangeSet */ ),
                Container.CommandById(w.axo(1580179865) /* CommandObjectFlipHorizontal */ ),
                Container.CommandById(w.axo(1580179912) /* CommandObjectRotateClockwise */ ),
                Container.CommandById(w.axo(1580179888) /* CommandObjectFlipVertical */ ),
                Container.CommandById(w.axo(1580181166) /* CommandObjectRotateCounterClockwise */ ),
                Container.CommandById(w.axo(1580181186) /* CommandObjectRotateReset */ ),
                Container.CommandById(w.axo(1580181223) /* CommandToggleAnimationSyncControl */),
                Container.CommandByType<CommandUnifyAdjustments>(),
                Container.CommandByType<CommandToggleSuperSize>(),
                Container.CommandByType<CommandSelectSimilarShapes>(),
                Container.CommandByType<CommandObjectUngroup>(),
                // Duplication depending on group selection
                Container.CommandById(w.axo(1580197702) /* CommandMergeShapes */),
                Container.CommandById(w.axo(1580197734) /* CommandExtractShapes */),
                Container.CommandByType<CommandObjectsGroup>(),
                Container.CommandById(w.axo(1580196992) /* CommandMenuArrange */),
                Container.CommandById(w.axo(1580197030) /* CommandMenuCopy */),
                Container.CommandById(w.axo(1580197062) /* CommandMenuPaste */),
                Container.CommandById(w.axo(1580197094) /* CommandMenuSend */),
                Container.CommandById(w.axo(1580196871) /* CommandMenuGroups */)
            };
        }
        /// <summary>
        /// Provider for the Line group: it initialises commands if needed, then returns five
        /// commands looked up by type.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CommandGroupLine() {
            // Same guard as the other providers, so whichever group is requested first creates the
            // commands.
            if ( Commands.None() ) {
                InitCommands();
            }
            // Outline weight, dash and arrow styles, then the two line-orientation commands, in
            // that order.
            return new MelmeTor.Model.Commands.CommandBase[] {
                Container.CommandByType<CommandMenuOutlineWeight>(),
                Container.CommandByType<CommandToggleOutlineDashStyle>(),
                Container.CommandByType<CommandToggleOutlineArrowStyle>(),
                Container.CommandByType<CommandLineToVertical>(),
                Container.CommandByType<CommandLineToHorizontal>()
            };
        }
        /// <summary>
        /// Provider for the Text group, with the same lazy initialisation as the other three
        /// providers.
        /// </summary>
        private IEnumerable<MelmeTor.Model.Commands.CommandBase> CommandGroupText() {
            // Guard shared with InitCommands, so repeated requests for the group do not recreate
            // commands.
            if ( Commands.None() ) {
                InitCommands();
            }
            // Nine commands looked up by type, covering text-box margins, autofit, splitting and
            // merging, footnote and proofing menus.
            return new MelmeTor.Model.Commands.CommandBase[] {
                Container.CommandByType<CommandTextBoxMarginDialog>(),
                Container.CommandByType<CommandTextBoxMarginZero>(),
                Container.CommandByType<CommandToggleAutoFit>(),
                Container.CommandByType<CommandSwitchText>(),
                Container.CommandByType<CommandTextBoxSplit>(),
                Container.CommandByType<CommandTextBoxMerge>(),
                Container.CommandByType<CommandTableSplit>(),
                Container.CommandByType<CommandMenuFootnote>(),
                Container.CommandByType<CommandMenuProofingLanguages>()
            };
        }
    }
}
