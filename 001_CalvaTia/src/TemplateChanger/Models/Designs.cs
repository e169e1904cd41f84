/*
 * Shows the designs of the window's presentation as chooser entries, plus one extra entry that
 * loads designs from another file. Each change of the selected value goes through
 * Design_PropertyChanged. If the selected entry carries a command, that command runs. Otherwise
 * the chosen design is marked preserved, the others are unmarked, and the document's slide list is
 * rebuilt against the chosen design's layouts. LoadDesigns copies each design of another
 * presentation into the window's presentation, rebuilds the entries and selects the first copy.
 */
using System.Linq;
using CalvaTia.PptApi.Extensions;
using CalvaTia.TemplateChanger.Commands;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Application.Localization;

namespace CalvaTia.TemplateChanger.Models
{
	public partial class Designs : DocObjChooser<Master>
	{
		private TemplateChangerDocument _templateChangerDocument;

		public Designs(Container container, TemplateChangerDocument document) : base(container)
		{
			TemplateChangerDocument = document;
			Value = DocObjChooser<string>.undefined;
			Annotation = new Annotation()
			{
				Title = new LocalizedText(TemplateChangerTexts.Designs),
				Description = new LocalizedText(TemplateChangerTexts.DescrDesigns)
			};

			// Because the handler is attached here, value changes made later by Update,
			// LoadDesigns or the user all reach Design_PropertyChanged.
			PropertyChanged += Design_PropertyChanged;
		}

		public TemplateChangerDocument TemplateChangerDocument
		{
			get { return _templateChangerDocument; }
			set { _templateChangerDocument = value; }
		}

		public virtual void LoadDesigns(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
		{
			var designs = presentation.Designs;
			var windowDesigns = TemplateChangerDocument.WindowContext.Presentation.Designs;
			var clones = new System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Design>();
			foreach (Microsoft.Office.Interop.PowerPoint.Design design in designs)
			{
				// Designs.Clone adds a copy of the source design to the window's presentation, so
				// the copies end up where Update reads from.
				clones.Add(windowDesigns.Clone(design));
			}
			// Update has to run after the copies exist, or their names would not be among the
			// entries selected on the next line. An empty source presentation leaves the list
			// empty, and First() then throws.
			Update();
			ValueStr = clones.First().Name;
		}

		public void Design_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == DocObjConsts.PROPERTY_NAME_VALUE)
			{
				// Only entries that have a command, such as MasterFromFile, reach this branch. The
				// return skips preserving and rebuilding, so the slide list stays as it was.
				if (ValueT.IsNotNull() && ValueT.CommandSelectTemplate.IsNotNull())
				{
					ValueT.CommandSelectTemplate.Execute(null);
					return;
				}
				// This runs before UpdateSlides, so the preserved flags match the new selection
				// before the slides are rebuilt.
				PreserveSelectedDesign();
				UpdateSlides();	
			}		
		}

		public virtual void Update()
		{
			Clear();
			// The value is reset to undefined before the entries are rebuilt, so no selection
			// points at a removed entry.
			Value = DocObjChooser<string>.undefined;
			var preso = TemplateChangerDocument.WindowContext.Presentation;
			foreach (Microsoft.Office.Interop.PowerPoint.Design design in preso.Designs)
			{
				Add(design.Name, new Master(preso, design));
			}

			// add option to load design from presentation
			Add(TemplateChangerTexts.LayoutFromFile, new MasterFromFile(Container, TemplateChangerDocument));
		}

		public void PreserveSelectedDesign()
		{
			if (IsDefined)
			{
				var selName = ValueT.Name;
				foreach (Microsoft.Office.Interop.PowerPoint.Design d in TemplateChangerDocument.WindowContext.Presentation.Designs)
				{
					// Only designs named like the selection get Preserved set true; every other
					// design is set false.
					d.Preserved = (d.Name == selName).ToTriState();
				}
			}			
		}

		public void UpdateSlides()
		{
			// Clearing happens first, so an undefined selection leaves an empty slide list and no
			// current slide.
			TemplateChangerDocument.CurrentSlide.Value = null;
			TemplateChangerDocument.Slides.ClearNode();

			if (IsDefined)
			{			
				// Takes the first design whose name equals the selection. Select is deferred, so
				// each enumeration inside CreateSlide builds new Layout objects.
				var layouts = TemplateChangerDocument.WindowContext.Presentation.Designs.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Design>().Where(a => a.Name == ValueStr).FirstOrDefault().SlideMaster.CustomLayouts.ToEnumerable<Microsoft.Office.Interop.PowerPoint.CustomLayout>().Select(a => new Layout(a));
				var slides = TemplateChangerDocument.WindowContext.Presentation.Slides.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Slide>().Select(a => CreateSlide(a, layouts));
								
				// ToArray creates every slide node before all of them are added in one range.
				TemplateChangerDocument.Slides.AddNodeRange(slides.ToArray());
				TemplateChangerDocument.NavigateToSelected();				
			}
		}

	}
}
