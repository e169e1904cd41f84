using System.Collections.Generic;

using MelmeTor.Extensions;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Alignment.Models
{
    /// <summary>Model of the callout for entering a layout value.</summary>
    public class LayoutCallout : ModelBase
    {
        /// <summary>Initializes the object for design purposes.</summary>
        public LayoutCallout() : base(Container.CreateTestContainer()) { }

        /// <summary>Initializes the object with a value in points.</summary>
		/// <param name="container">The parent Container.</param>
		/// <param name="valuePoints">Points.</param>
		/// <remarks>Provides the user with a dialog to enter arbitrary points.</remarks>
		public LayoutCallout(Container container, float valuePoints) : base(container)
		{
			// The string is passed to PptValueChooser as a key for this callout.
			PptValueChooser = new PptValueChooser(Container, valuePoints, "LayoutCallout");
		}

		/// <summary>Gets the Commands collection of buttons.</summary>
		public IEnumerable<CommandBase> Commands { get; private set; }
		
		/// <summary>Gets or sets the helper object which is responsible for parsing.</summary>
		public PptValueChooser PptValueChooser { get; set; }
    }
}
