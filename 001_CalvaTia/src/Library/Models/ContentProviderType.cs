/*
 * Sources of library content; Default is the zero value, and the rest name other sources.
 */
namespace CalvaTia.Library.Models
{
    public enum ContentProviderType
    {
        Default,
		IconFinder,
		Pexels,
        TheNounProject,
        Unsplash,
        LibraryModern,
    }
}
