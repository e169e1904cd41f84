/*
 * How filter terms combine: And requires all of them, Or any; And is the default.
 */
namespace CalvaTia.Library.Index
{
	public enum FilterMode
	{
		And,
		Or
	}
}
