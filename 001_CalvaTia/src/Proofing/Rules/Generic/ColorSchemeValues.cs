using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Rules.Generic
{
	/// <summary>
	/// Class to be used for color scheme palette.
	/// </summary>
	public partial class ColorSchemeValues : Values
	{
		private string _filter;

		/// <summary>
		/// Gets or sets the filter to be matcher by the color scheme of conatiner object.
		/// </summary>
		[SerializeAttribute()]
		public string DesignNameFilter
		{
			get
			{
				return _filter;
			}
			set
			{
				_filter = value;
			}
		}

		/// <summary>
		/// Parses on each access, so it always reflects the current DesignNameFilter.
		/// </summary>
		public FilterDesignName Filter
		{
			get { return FilterDesignName.Parse(this.DesignNameFilter); }
		}
		
	}
}
