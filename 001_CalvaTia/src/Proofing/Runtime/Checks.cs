/*
 * Runs four pipeline tasks built on CheckTaskBase, and they share state through
 * CheckContext.RootInput. The colour-scheme and design-name tasks read the PowerPoint designs and
 * store palettes, design names and theme fonts on the root input, then pass their shape input
 * through unchanged as Output. The preprocessor runs one registered context factory per slice and
 * stores each result under its consumer type. The check runner calls one child processor per slice
 * and gathers everything they return into a single list. In both of these, Prepare sets Count and
 * each ProcessSlice reads Index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Rules;
using CalvaTia.Proofing.Rules.Generic;
using MelmeTor;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime {

	/// <summary>
	/// Extract all slide master properties (e.g. color scheme)
	/// </summary>
	public class CheckTask3ExtractColorScheme : CheckTaskBase {

		/// <summary>
		/// Resource keys that begin with this prefix mark Values entries that describe colour
		/// schemes to exclude.
		/// </summary>
		public static readonly string EXCLUDED_COLOR_SCHEME_PREFIX = "master.excluded.";

		public ColorPaletteFactory ColorPaletteFactory { get; set; }
		                                  
		private IEnumerable<IShape> Input { get; set; }

		public CheckTask3ExtractColorScheme(Container container) : base(container) {
		}

		public override void Init(object input) {
			base.Init(input);
			
			ColorPaletteFactory = CheckContext.Container.Factory.Create<ColorPaletteFactory>(Container);

			UpdateStatus(new LocalizedText("Extrahiere Designeigenschaften..."));
			
			// With `as`, input that is not a shape sequence becomes null, and that is what is
			// passed on as Output.
			Input = input as IEnumerable<IShape>;
		}
		
		public override void Exit() {
			base.Exit();

			Input = null;
		}

		public override void ProcessSlice() {
			if (CheckContext.Presentation != null) {
				CheckContext.RootInput.ColorPalettes = CreateMasterColorSchemes(CheckContext);
			} else {
				// When there is no presentation, the map is empty rather than null, so readers of
				// ColorPalettes can still enumerate it.
				CheckContext.RootInput.ColorPalettes = new Dictionary<string, ColorPalette>();
			}

			// The root input answers the rules' questions by shape id while they run.
			CalvaTia.Common.ClientServer.Client.Serve(CheckContext.RootInput);

			Output = Input;
		}
		
		/// <summary>
		/// Builds one palette per design, keyed by the design's name. If two designs share a name,
		/// the later one overwrites the earlier. Each palette holds the master's scheme colours,
		/// their shaded variants, the presentation's custom colours followed by the rule-set
		/// additional colours, an excluded flag and the strict flag.
		/// </summary>
		private Dictionary<string, ColorPalette> CreateMasterColorSchemes(CheckContext checkContext) {
			var colorSchemes = new Dictionary<string, ColorPalette>();
			// additionalColors is a deferred query, so the ToArray below walks the rule tree again
			// for every design.
			var additionalColors = QueryAdditionalColors(checkContext.Processors, checkContext.RootInput);
			var customColors = ColorPaletteFactory.QueryCustomColors(checkContext.Presentation);

			foreach (Microsoft.Office.Interop.PowerPoint.Design d in ((Microsoft.Office.Interop.PowerPoint._Presentation)checkContext.Presentation).Designs) {
                // Materialised once, so shading and exclusion matching both see the same array.
                var schemeColors = ColorPaletteFactory.CreateSchemeColors(d.SlideMaster).ToArray();
                colorSchemes[d.Name] = Container.Factory.Create<ColorPalette>(
	                schemeColors,
	                ColorPaletteFactory.CreateShadedColors(schemeColors),
	                customColors.Concat(additionalColors).ToArray(),
	                IsExcludedColorScheme(QueryExcludedColorSchemes(checkContext.Processors), schemeColors),
	                IsStrictColorChecking()
                );
			}

			return colorSchemes;
		}

		/// <summary>
		/// Only the first setting whose id contains the text is examined. If that setting is not a
		/// TreeNodeBool, or settings are null, or no setting matches, the result defaults to true.
		/// </summary>
		private bool IsStrictColorChecking() {
			if (Utils.IsNotNull(CheckContext.Settings)) {
				var option = CheckContext.Settings.FirstOrDefault(x => x.Id.ContainsSafe("farbschemabeachtung")); if (Utils.IsNotNull(option)) {
					var typedOption = option as TreeNodeBool; if (Utils.IsNotNull(typedOption)) {
						return typedOption.Value.Value;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Keeps ColorSchemeValues resources marked as document-additional colours, flattens their
		/// items and keeps only Color entries. The query is deferred.
		/// </summary>
		public static IEnumerable<Color> QueryAdditionalColors(TreeNode checks, IPresentation presentation) {
			return checks.AllNodes()
				.OfType<RuleSet>()
			    .SelectMany(x => x.Resources.Values)
			    .OfType<ColorSchemeValues>()
			    .Where(x => x.SetColors == Rules.Generic.ColorSchemeValues.COLORS_DOCUMENT_ADDITIONAL)
			    .SelectMany(x => x.Items)
			    .OfType<Color>();
		}
		
		/// <summary>
		/// Returns false when no exclusions are configured.
		/// </summary>
		public static bool IsExcludedColorScheme(IEnumerable<Values> excludeColorSchemes, IEnumerable<Color> colors) {
			return excludeColorSchemes.Any(x => x.IsMatch(colors));
		}

		/// <summary>
		/// A resource counts as an excluded colour scheme when its key starts with the prefix;
		/// values that are not of type Values are skipped.
		/// </summary>
		public static IEnumerable<Values> QueryExcludedColorSchemes(TreeNode checks) {
			return checks.AllNodes()
				.OfType<RuleSet>()
				.SelectMany(x => x.Resources)
				.Where(x => x.Key.StartsWith(EXCLUDED_COLOR_SCHEME_PREFIX))
				.Select(x => x.Value).OfType<Values>();
		}
	}

	/// <summary>
	/// Extract all slide master properties (e.g. fonts)
	/// </summary>
	public class CheckTask4ExtractDesignNames : CheckTaskBase {
		private IEnumerable<IShape> Input { get; set; }

		public CheckTask4ExtractDesignNames(Container container) : base(container) {
		}

		public override void Init(object input) {
			UpdateStatus(new LocalizedText("Extrahiere Designnamen..."));
			
			base.Init(input);
			
			Input = input as IEnumerable<IShape>;
		}

		public override void Exit() {
			base.Exit();

			Input = null;
		}

		public override void ProcessSlice() {
			if (CheckContext.Presentation != null) {
				// Design names are taken in the Designs collection order.
				CheckContext.RootInput.MasterDesignNames = ((Microsoft.Office.Interop.PowerPoint._Presentation)CheckContext.Presentation).Designs.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Design>(false).Select(x => x.Name).ToArray();
				// Maps each design name to the first major theme font's name. The next line does
				// the same for MasterFontBody using the minor font.
				CheckContext.RootInput.MasterFontHeader = ((Microsoft.Office.Interop.PowerPoint._Presentation)CheckContext.Presentation).Designs.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Design>(false).ToDictionarySafe(x => x.Name, x => x.SlideMaster.Theme.ThemeFontScheme.MajorFont.ToEnumerable<Microsoft.Office.Core.ThemeFont>(false).FirstOrDefault().Name);
				CheckContext.RootInput.MasterFontBody = ((Microsoft.Office.Interop.PowerPoint._Presentation)CheckContext.Presentation).Designs.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Design>(false).ToDictionarySafe(x => x.Name, x => x.SlideMaster.Theme.ThemeFontScheme.MinorFont.ToEnumerable<Microsoft.Office.Core.ThemeFont>(false).FirstOrDefault().Name);
			} else {
				// Empty defaults keep the three root-input members non-null when there is no
				// presentation.
				CheckContext.RootInput.MasterDesignNames = Enumerable.Empty<string>();
				CheckContext.RootInput.MasterFontHeader = new Dictionary<string, string>();
				CheckContext.RootInput.MasterFontBody = new Dictionary<string, string>();
			}

			Output = Input;
		}
	}

	public class CheckTask5Preprocessor : CheckTaskBase {

		public IEnumerable<IShape> Input { get; private set; }
		/// <summary>
		/// Maps a consumer type to the factory that builds its context. Dictionary.Add throws on a
		/// second registration for the same type.
		/// </summary>
		private Dictionary<Type, Func<IEnumerable<IShape>, object>> _additions;

		public CheckTask5Preprocessor(Container container) : base(container) {
			_additions = new Dictionary<Type, Func<IEnumerable<IShape>, object>>();
		}
		
		public void Add(Type consumerType, Func<IEnumerable<IShape>, object> createContextFunc) {
			_additions.Add(consumerType, createContextFunc);
		}

		public override void Prepare(object context) {
			base.Prepare(context);

			// Sets one slice per registered factory.
			Count = _additions.Count;
		}

		public override void Init(object input) {
			base.Init(input);
			
			var shapes = input as IEnumerable<IShape>;
			// Flattens exactly one level: the top-level shapes followed by their direct children.
			// For example, 2 shapes where the first has 3 children give 5 entries. The array is
			// built so that each factory gets the same materialised sequence.
			Input = shapes.Concat(shapes.SelectMany(x => x.Shapes)).ToArray();

			// Downstream tasks receive only the top-level shapes, not the flattened set.
			Output = shapes;
		}

		public override void Exit() {
			base.Exit();

			Input = null;
		}

		public override void ProcessSlice() {
			UpdateStatus(new LocalizedTextFormatted("Schritt vorbereiten {0}/{1}...", Index + 1, Count));
			
			if (Index < _additions.Count) {
				// Takes the Index-th registration in the dictionary's enumeration order.
				var consumer = _additions.ElementAt(Index);
				var context = consumer.Value(Input);
				
				// The indexer replaces any context already stored for this consumer type.
				CheckContext.RootInput.ConsumerContexts[consumer.Key] = context;
			}
		}
	}

	public class CheckTask6RunChecks : CheckTaskBase {

		public CheckTask6RunChecks(Container container) : base(container) {
		}
		
		public override void Prepare(object context) {
			base.Prepare(context);

			// Sets one slice per direct child of the processor tree.
			Count = ((TreeNode)CheckContext.Processors).Children.Count;
		}

		public override void Init(object input) {
			base.Init(input);

			// A fresh list per Init. Each slice appends its processor's results to it.
			Output = new List<TreeNode>();
		}
		
		public override void ProcessSlice() {
			var processor = ((TreeNode) CheckContext.Processors).Children.ElementAt(Index);
			// The status shows the 1-based position, the total and that processor's warning codes.
			UpdateStatus(new LocalizedTextFormatted("Prüfung {0}/{1}: {2}", Index + 1, ((TreeNode)CheckContext.Processors).Children.Count, GetAppliedRules(processor)));
			
			// Results are appended in child order, so the list groups findings by processor.
			Results().AddRange((((TreeNode)CheckContext.Processors).Children.ElementAt(Index) as Rules.Processor).Process(CheckContext.RootInput));
		}

		private string GetAppliedRules(TreeNode processor) {
			// Non-empty warning codes from all RuleProcessor nodes under the processor, sorted.
			// For example, codes "B2", "", "A1" produce "A1, B2".
			var applied = processor.AllNodes().OfType<RuleProcessor>().Where(x => !string.IsNullOrEmpty(x.Config.WarningCode)).Select(x => x.Config.WarningCode).OrderBy(x => x).ToArray();
			return string.Join(", ", applied);
		}

		private List<TreeNode> Results() {
			return Output as List<TreeNode>;
		}
	}
}
