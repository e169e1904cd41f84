/*
 * Builds a color gallery command from a fixed set of colors and adds it to a Ribbon. The ribbon
 * and gallery are kept in fields so that unconfiguring removes exactly that gallery.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Colors.Commands;
using CalvaTia.Common.Models;
using CalvaTia.Configuration.Commands;
using CalvaTia.Ribbon;
using MelmeTor.Extensions;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using Color = CalvaTia.Common.Models.Color;
using MelmeTor.Application.Localization;

namespace CalvaTia.Configuration.Configurators
{
	public class AddCommandGalleryColorPicker : BaseConfigurator<Ribbon.Ribbon>
	{
	  private Ribbon.Ribbon _ribbon;
	  private CommandColorGallery _commandColorGallery;
    
    private string Id { get; set; }
    private string CommandType { get; set; }
    private bool AddCommandNoColor { get; set; }
	  private IEnumerable<Color> PossibleColors { get; set; }

	  public AddCommandGalleryColorPicker(string id, string commandType, bool addCommandNoColor, IEnumerable<Color> colors)
	  {
	    Id = id;
	    CommandType = commandType;
	    AddCommandNoColor = addCommandNoColor;
	    PossibleColors = colors;
	  }

	  protected override void ConfigureImpl(Container container, Ribbon.Ribbon target)
	  {
	    _ribbon = target;
	    _commandColorGallery = new CommandColorGallery(container, new LocalizedText(Id));

	    // When AddCommandNoColor is set, ClassLoader creates one extra command from the
	    // CommandType name and places it in the gallery's Commands, separate from the color Items.
	    if (AddCommandNoColor)
        _commandColorGallery.Commands.Add(Singleton<ClassLoader>.Instance.Create<CommandColorBase>(CommandType, container));

      // Adds one CommandColor per possible color, all sharing CommandType, so three colors give
      // three items.
      _commandColorGallery.Items.AddRange(PossibleColors.Select(c => (CommandColorBase)new CommandColor(container) { ApplyColor = c, CommandType = CommandType }));

	    _ribbon.Commands.Add(_commandColorGallery);
	  }

	  protected override void UnconfigureImpl(Container container)
	  {
	    _ribbon.Commands.Remove(_commandColorGallery);
	    // Clearing both fields after removal drops the references held since configuring.
	    _commandColorGallery = null;
      _ribbon = null;
	  }
	}
}
