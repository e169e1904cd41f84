/*
 * Sets the font name of a shape's text or a text run to "FontIdError1" via SetMasterFontNameBase.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using CalvaTia.Common.Models;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class SetBodyFontName : SetMasterFontNameBase
  {
    public SetBodyFontName(Container container) : base(container, "FontIdError1") { }
  }
}
