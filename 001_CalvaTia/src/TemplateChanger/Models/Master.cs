/*
 * One chooser entry for a design: its name, the Design itself, how many slides use it, and an
 * optional command to run when it is selected.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.TemplateChanger.Models
{
	public class Master : ModelBase
	{
		private string _name;
		private int _numSlides;
		private Design _layout;
		private CommandBase _commandSelectTemplate;

		public Master()
		{
			// With the default empty name, ToString yields " 0 slide(s)".
			Name = string.Empty;
		}

		public Master(Presentation presentation, Design layout)
		{
			Layout = layout;
			Name = layout.Name;
			// Slides are matched by design name, so two designs with the same name count each
			// other's slides.
			NumSlides = presentation.Slides.ToEnumerable<Slide>().Count(a => a.Design.Name == Name);
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public int NumSlides
		{
			get { return _numSlides; }
			set { _numSlides = value; }
		}

		public Design Layout
		{
			get { return _layout; }
			set { _layout = value; }
		}

		public CommandBase CommandSelectTemplate
		{
			get { return _commandSelectTemplate; }
			set { _commandSelectTemplate = value; }
		}

		public string Details
		{
			// Example: 3 slides gives "3 slide(s)", and ToString gives "Name 3 slide(s)".
			get { return NumSlides + " slide(s)"; }
		}

		public override string ToString()
		{
			return Name + " " + Details;
		}
	}
}
