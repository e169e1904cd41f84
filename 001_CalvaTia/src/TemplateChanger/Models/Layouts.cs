/*
 * A chooser of Layout entries that starts undefined, has a localized title and description, and
 * keeps its owning document.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.TemplateChanger.Models
{
	public class Layouts : DocObjChooser<Layout>
	{
		private TemplateChangerDocument _parentDocument;

		public Layouts(Container container, TemplateChangerDocument document) : base(container)
		{
			// The value starts undefined, so no layout counts as chosen until one is set.
			Value = DocObjChooser<string>.undefined;
			Annotation = new Annotation()
			{
				Title = new LocalizedText(TemplateChangerTexts.Layouts),
				Description = new LocalizedText(TemplateChangerTexts.DescrLayouts)
			};

			ParentDocument = document;
		}

		public TemplateChangerDocument ParentDocument
		{
			get { return _parentDocument; }
			set { _parentDocument = value; }
		}
	}
}
