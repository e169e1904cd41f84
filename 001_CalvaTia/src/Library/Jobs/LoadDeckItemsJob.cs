using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Library.Jobs
{
	/// <summary>
	/// Fills a deck with one library slide per slide entry of the deck's file, in slide order, and
	/// ends the deck's loading state.
	/// </summary>
	public class LoadDeckItemsJob : JobBase
	{
		public LoadDeckItemsJob(Container container, LibraryDeck deck) : this(container, deck, false)
		{
		}

		/// <summary>
		/// With runInCaller the children are added on the calling thread, else on the UI thread.
		/// </summary>
		public LoadDeckItemsJob(Container container, LibraryDeck deck, bool runInCaller) : base(container)
		{
			Deck = deck;
			RunInCaller = runInCaller;
			MustAlwaysRun = false;
		}

		public LibraryDeck Deck { get; set; }

		public bool RunInCaller { get; set; }

		public override void RunCore()
		{
			var source = new PartPath(Deck.Entries.First()).ID;
			var slides = Container.ComponentByType<Library>().Index
				.All()
				.Where(e => e.Type == IndexEntryType.Slide && new PartPath(e).ID == source)
				.OrderBy(e => e.SlideIndex)
				.Select(e => new LibrarySlide(Container, e.ToScalarArray(), Deck.Features))
				.ToArray();
			System.Action fill = () =>
			{
				Deck.AddNodeRange(slides);
				Deck.State.Value = AsyncLoadState.End;
			};
			if (RunInCaller)
				fill();
			else
				Container.ComponentByType<MelmeTor.Threading.WorkerThreadPool>().RunInUiThread(fill, Logger.LogException, true, ToString());
		}
	}
}
