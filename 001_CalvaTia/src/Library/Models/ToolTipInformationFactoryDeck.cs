/*
 * Builds the tooltip rows for a deck item: the file, a live part count, and slide size, author and
 * language taken from the deck's first entry. The item must be a LibraryDeck with at least one
 * entry, because the cast and the First calls throw otherwise.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Application.Localization;

using CalvaTia.Common.UI.Converters;
using CalvaTia.Library.UI;


namespace CalvaTia.Library.Models
{
	public class ToolTipInformationFactoryDeck : IToolTipInformationFactory
	{
		// ==================== ==================== ==================== ==================== ==================== 
		public ObservableCollection<Annotation> Create(LibraryItem item)
		{
			LibraryDeck		deck;

			// This is a hard cast, so passing any other LibraryItem throws InvalidCastException.
			deck = (LibraryDeck)item;

			var						numSlides	= new Annotation()
			{
				Title = new LocalizedText(GuidRepository.NUM_PARTS),
				Description = new UnlocalizedText(deck.ChildrenAsync.Count.ToString())
			};
			// Keeps the part-count row current as children load or change. The handler captures
			// numSlides and stays attached to the deck's collection.
			deck.ChildrenAsync.CollectionChanged += (sender, args) => numSlides.Description = new UnlocalizedText(deck.ChildrenAsync.Count.ToString());

			// The rows are listed in display order. Each First() call throws
			// InvalidOperationException if deck.Entries is empty.
			var result = new ObservableCollection<Annotation>(new[]
			{

				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.FILE),
					Description = new UnlocalizedText(Singleton<LibraryItemToFileDisplayTextConverter>.Instance.Convert(deck, null, null, null).ToString())
				},

				numSlides,
							
				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.SLIDE_SIZE),
					Description = new UnlocalizedText(Singleton<IndexEntryToSlideSizeStringConverter>.Instance.Convert(deck.Entries.First(), null, null, null).ToString())
				},

				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.AUTHOR),
					Description = new UnlocalizedText(deck.Entries.First().Author)
				},

				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.LANGAUGE),
					Description = new UnlocalizedText(Singleton<MsoLanguageIDToStringConverter>.Instance.Convert(deck.Entries.First().Language, null, null, null).ToString())
				}
			});

			return result;
		}
	}
}
