namespace CalvaTia.Library.Index
{
	public enum IndexEntryType
	{
		Template,
		Slide,
		Shape,
		Picture,
		TOC,
		Style,
		PowerShape,
		Deck,
		Divider
	}
}
