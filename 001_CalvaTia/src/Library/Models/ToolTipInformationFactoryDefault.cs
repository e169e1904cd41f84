/*
 * Builds the default tooltip rows for a library item: its title and file, then the slide index,
 * slide size, author and language of its first index entry. The item needs at least one entry,
 * because First() throws on an empty sequence.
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
using CalvaTia.Library.Properties;
using CalvaTia.Library.UI;


namespace CalvaTia.Library.Models
{
	public class ToolTipInformationFactoryDefault : IToolTipInformationFactory
	{
		// ==================== ==================== ==================== ==================== ==================== 
		public ObservableCollection<Annotation> Create(LibraryItem item)
		{
			// Row order here is display order. Unlike the template factory, this one leads with
			// the item's title.
			var result =  new ObservableCollection<Annotation>(new[]
			{
				new Annotation()
				{
					// The title uses a localized label, while each value is shown as unlocalized
					// text.
					Title		= new LocalizedText(GuidRepository.TITLE),
					Description = new UnlocalizedText(item.Title)
				},

				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.FILE),
					Description = new UnlocalizedText(Singleton<LibraryItemToFileDisplayTextConverter>.Instance.Convert(item, null, null, null).ToString())
				},

				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.SLIDE),
					Description = new UnlocalizedText(item.Entries.First().SlideIndex.ToString())
				},
							
				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.SLIDE_SIZE),
					Description = new UnlocalizedText(Singleton<IndexEntryToSlideSizeStringConverter>.Instance.Convert(item.Entries.First(), null, null, null).ToString())
				},

				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.AUTHOR),
					Description = new UnlocalizedText(item.Entries.First().Author)
				},

				new Annotation()
				{
					Title		= new LocalizedText(GuidRepository.LANGAUGE),
					Description = new UnlocalizedText(Singleton<MsoLanguageIDToStringConverter>.Instance.Convert(item.Entries.First().Language, null, null, null).ToString())
				}
			});

			return result;
		}
	}
}
