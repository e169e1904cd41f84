using System;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Generic
{
	/// <summary>
	/// Filter design name.
	/// </summary>
	public class FilterDesignName
	{
		private string _text;

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterDesignName"/> class.
		/// </summary>
		/// <param name="filter">The filter.</param>
		public FilterDesignName(string filter)
		{
			Filter = filter;
		}

		/// <summary>
		/// Parses the specified text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>Returns a new instance.</returns>
		public static FilterDesignName Parse(string text)
		{
			return new FilterDesignName(text);
		}


		/// <summary>
		/// Returns the <see cref="System.String"/>.
		/// </summary>
		/// <returns>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return Filter;
		}

		#region Methods

		/// <summary>
		/// Evaluates the specified node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns><c>true</c> if matches current filter; otherwise <c>false</c>.</returns>
		public bool Evaluate(TreeNode node)
		{
			// Anything that is not a presentation passes the filter unconditionally.
			var presentation = node as IPresentation;
			return presentation == null || presentation.MustEnableRule(Filter);
		}

		#endregion

		/// <summary>
		/// Gets or sets the filter.
		/// </summary>
		/// <value>The filter.</value>
		private string Filter
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
