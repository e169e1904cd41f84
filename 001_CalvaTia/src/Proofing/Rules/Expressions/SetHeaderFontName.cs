/*
 * Sets the font name of a shape's text or a text run to "FontIdError0" via SetMasterFontNameBase.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Processors;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class SetHeaderFontName : SetMasterFontNameBase
  {
    public SetHeaderFontName(Container container) : base(container, "FontIdError0") { }
  }
}
