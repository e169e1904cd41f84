/*
 * Exports the bullet and indent settings of a selected shape as XML to a file the user picks. The
 * selection is wrapped as a slide, and the first of its shapes is read by the bullets exporter.
 * The result is serialised and written only when a file name comes back.
 */
using System.Windows;
using CalvaTia.Common.Attributes;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.WindowManagement.Models;
using MelmeTor.UI;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using System.Linq;
using CalvaTia.Alignment.Commands;
using System.Xml.Linq;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Commands
{
	public class CommandExportBulletFormat : CommandCustomBase
	{
		public CommandExportBulletFormat(Container container) : base(container)
		{
		}


		protected override void ExecuteCore(object parameter)
		{
			var slide = CommandAlignmentBase.CreateWrapperFromSelection(Container, Container.ComponentByType<PptApi.PptApi>().Application, ShapeFeatures.All);
			var exporter = new Common.Attributes.Shape.ShapeBulletsWithIndents(Container);
			// First() throws when the selection yields no shapes.
			var shape = slide.SlideShapes.First();
			var bulletsWithIndents = exporter.Get(shape);
			var xml = XmlSerializer.ToXml(bulletsWithIndents, Container);

			var writeFile = new FileDialogChooser().ChooseWriteXML();
			if (!string.IsNullOrEmpty(writeFile))
			{
				// A null or empty name, as from a cancelled dialog, writes nothing;
				// SaveOptions.None keeps the indented formatting.
				System.IO.File.WriteAllText(writeFile, xml.ToString(SaveOptions.None));
			}
		}
	}
}
