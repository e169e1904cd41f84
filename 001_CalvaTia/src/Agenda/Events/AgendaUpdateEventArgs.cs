/*
 * Event data carrying a presentation and the Node of tasks for an agenda update; both have public
 * setters, so either can be replaced after construction.
 */
using Microsoft.Office.Interop.PowerPoint;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Events
{
	public class AgendaUpdateEventArgs : System.EventArgs
	{
		private Presentation pres;

		private Node         tasks;


		public AgendaUpdateEventArgs( Presentation presentation, Node node )
		{
			Presentation = presentation;
			Node         = node;
		}


		public Presentation Presentation
		{
			get
			{
				return pres;
			}

			set
			{
				pres = value;
			}
		}

		public Node Node
		{
			get
			{
				return tasks;
			}

			set
			{
				tasks = value;
			}
		}
	}
}
