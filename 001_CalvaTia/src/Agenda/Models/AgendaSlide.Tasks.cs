using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Models
{
	public partial class AgendaSlide
	{
		private AgendaShapeBuilder shapeBuilder;

		/// <summary>
		/// The builder that made the slide from one of its template slides.
		/// </summary>
		public AgendaSlideBuilder Builder { get; set; }

		/// <summary>
		/// Where the slide is placed in the presentation.
		/// </summary>
		public int PptIndex { get; set; }

		public AgendaSlideKey String { get; } = new AgendaSlideKey();

		public DocObj<AgendaEntries> Entries { get; private set; }
		public AgendaSettings Settings { get; private set; }
		public int Index { get; private set; }

		/// <summary>
		/// Gives the slide the entries it lists, the settings that choose the columns and its
		/// position among the agenda slides of the update.
		/// </summary>
		public void Initialize(DocObj<AgendaEntries> entries, AgendaSettings settings, int index)
		{
			Entries = entries;
			Settings = settings;
			Index = index;
		}

		/// <summary>
		/// Adds a row for each entry to the slide. Once the agenda slides are made, the builder's
		/// template slides are no longer needed: the first slide's task removes them.
		/// </summary>
		public TaskBase CreateTasksBefore()
		{
			return new Invoke(Builder.Container, () =>
			{
				if (Builder.IsInitialized)
					Process(Builder.CreateTaskExit(), RethrowException);
				shapeBuilder = new AgendaShapeBuilder(Builder.Presentation, Slide.Shapes, Settings);
				shapeBuilder.Init();
				shapeBuilder.AddEntries(Entries.Value, Entry);
			});
		}

		/// <summary>
		/// Lays the rows out on the slide, then deletes the row templates.
		/// </summary>
		public TaskBase CreateTasksAfter()
		{
			return new Invoke(Builder.Container, () =>
			{
				new AgendaSlideFormatter(Builder.Container).FormatSlide(Slide, shapeBuilder.TemplateShapes);
				shapeBuilder.Exit();
			});
		}
	}

	/// <summary>
	/// Identifies an agenda slide by the presentation it is made for.
	/// </summary>
	public class AgendaSlideKey
	{
		public string DocumentId { get; set; }
	}
}
