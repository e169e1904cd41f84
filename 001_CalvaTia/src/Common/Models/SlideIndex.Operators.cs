namespace CalvaTia.Common.Models
{
	public partial class SlideIndex
	{
		/// <summary>
		/// A plain number stands for the slide at that position; 0 is no slide in view.
		/// </summary>
		public static implicit operator SlideIndex(int index)
		{
			return CreateSlide(index);
		}

		/// <summary>
		/// Equal when kind and index match, as Equals; two nulls are equal.
		/// </summary>
		public static bool operator ==(SlideIndex a, SlideIndex b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(SlideIndex a, SlideIndex b)
		{
			return !(a == b);
		}
	}
}
