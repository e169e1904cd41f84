/*
 * Picks a button-resource dictionary matching the Office color theme. CalculatePatch reads the
 * PowerPoint version and, for 2013 or later, reads UseOffice2013Theme from the current user's
 * Office Common key. It maps that value to a theme XAML for 2013 or 2016 and returns a
 * ReplaceXamlResource. Run adds that configurator to the Configurators component when one results.
 * The registry reader can be injected through the second constructor.
 */
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Model;
using CalvaTia.PptApi;
using CalvaTia.UI.Configurators;
using MelmeTor.Os.Registry;
using MelmeTor.Logging;
using MelmeTor.Model.Configurators;

namespace CalvaTia.UI.Models
{
  public class ColorThemePatcher : ModelBase
  {
    #region Fields

    private IRegAccess regAccess;

    #endregion Fields

    #region Constructors

    public ColorThemePatcher(Container container)
      : this(container, new RegAccess())
    {
    }

    public ColorThemePatcher(Container container, IRegAccess regAccess)
      : base(container)
    {
      RegAccess = regAccess;
    }

    #endregion Constructors

    #region Properties
   
    public IRegAccess RegAccess
    {
      get
      {
        return regAccess;
      }
      set
      {
        regAccess = value;
      }
    }

    #endregion Properties

    #region Methods

    public virtual void Run()
    {
      var patch = CalculatePatch();
      if (Utils.IsNotNull(patch))
      {
        Container.ComponentByType<MelmeTor.Model.Configurators.Configurators>().Add(patch);
      }
    }

    public IConfigurator CalculatePatch()
    {
      var pptVersion = Container.ComponentByType<PptApi.PptApi>().PPTVersion;
      // Versions below 2013 get no patch at all.
      if (pptVersion >= PPTVersions.VERSION_2013)
      {
        // For version 16.0 the key is SOFTWARE\Microsoft\Office\16.0\Common; a missing value reads
        // as -1.
        var offsetColorTheme = RegAccess.GetValue<int>(RegRoot.CURRENT_USER, string.Format(@"SOFTWARE\Microsoft\Office\{0}.{1}\Common", pptVersion.Major, pptVersion.Minor), "UseOffice2013Theme", -1);

        string file = string.Empty;
        // Versions other than exactly 2013 or 2016 leave file empty, so no patch is returned.
        if (pptVersion == PPTVersions.VERSION_2016)
        {
          file = ResourceColorThemePatching2016(offsetColorTheme);
        }
        else if (pptVersion == PPTVersions.VERSION_2013)
        {
          file = ResourceColorThemePatching2013(offsetColorTheme);
        }

        if (!string.IsNullOrEmpty(file))
        {
          return new ReplaceXamlResource(@"/CalvaTia;component/UI/XAML/ResourceDictionary/ButtonResources.xaml", string.Format(@"pack://application:,,,/{0}", file));
        }
      }
      return null;
    }

    private string ResourceColorThemePatching2013(int offset)
    {
      // Only values 1 and 2 map to a file; a missing value (-1) returns null, so nothing is
      // patched.
      switch (offset)
      {
        case 1:
          return @"CalvaTia;component/UI/XAML/Theme/Office2013/Resources_BlackOrange.xaml";
        case 2:
          return @"CalvaTia;component/UI/XAML/Theme/Office2013/Resources.xaml";
        default:
          return null;
      }
    }

    private string ResourceColorThemePatching2016(int offset)
    {
      switch (offset)
      {
        // For 2016 a missing value (-1) and 0 both give the Office2013 resources.
        case -1:
        case 0:
          return @"CalvaTia;component/UI/XAML/Theme/Office2013/Resources.xaml";
        case 3:
          return @"CalvaTia;component/UI/XAML/Theme/Office2016/Resources_Colorful.xaml";
        case 4:
          return @"CalvaTia;component/UI/XAML/Theme/Office2016/Resources_DarkGray.xaml";
        default:
          return null;
      }
    }

    #endregion Methods
  }
}
