/*
 * Replaces an initials marker in a shape's text with a value read from the local machine registry.
 * The current Windows account name is passed along to the read.
 */
using System.Security.Principal;
using Ralvadex.Common;
using CalvaTia.PptApi.Extensions;
using CalvaTia.Placeholder.Properties;
using MelmeTor.Model;
using MelmeTor.Os.Registry;
using STPpt = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.Placeholder.Models
{
  public class PlaceholderInitials : ITextPlaceholder
  {
    private static readonly string PlaceholderOpen = Resources.PlaceholderInitialsOpen;

    public Container Container { get; set; }
    public IRegAccess RegAccess { get; set; }

    /// <summary>
    /// This constructor uses RegAccess, while the other accepts any IRegAccess, so registry access
    /// can be swapped.
    /// </summary>
    public PlaceholderInitials(Container container) : this(container, new RegAccess())
    {
    }

    public PlaceholderInitials(Container container, IRegAccess regAccess)
    {
      Container = container;
      RegAccess = regAccess;
    }

    public bool IsContained(STPpt.Shape shape)
    {
      return shape.ContainsTextIgnoreCase(PlaceholderOpen);
    }

    public void Replace(STPpt.Shape shape)
    {
      shape.ReplaceText(PlaceholderOpen, Initials());
    }

    private string Initials()
    {
      // The registry is read again on every Replace call.
      return RegAccess.GetValue<string>(RegRoot.LocalMachine, CompanyConstants.SubKeyNameCompany + @"\SlideProof", "Initials", WindowsIdentity.GetCurrent().Name);
    }
  }
}
