/*
 * An integer value with Min and Max bounds kept as plain settings beside it; nothing here compares
 * the value with them.
 */
namespace MelmeTor.Model
{
	public class DocSlider : DocObj<int>
	{
		public int Min
		{
			get
			{
				return _min;
			}
			set
			{
				_min = value;
			}
		}
		
		public int Max
		{
			get
			{
				return _max;
			}
			set
			{
				_max = value;
			}
		}

		/// <summary>
		/// The value is stored through the base constructor before the bounds are assigned.
		/// </summary>
		public DocSlider(Container container, int min, int max, int value)
			: base(container, value)
		{
			Min = min;
			Max = max;
		}

		public DocSlider(Container container, int min, int max, IBackingStore<int> backingStore)
			: base(container, backingStore)
		{
			Min = min;
			Max = max;
		}

		int _min;
		int _max;
	}
}
