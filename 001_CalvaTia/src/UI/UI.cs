/*
 * Sets up WPF inside PowerPoint. Init runs its steps in a fixed order: ensure an Application
 * exists with explicit shutdown, point the shared resource dictionary and icon converter at the
 * container, register additional resource URIs, apply the color theme patch, lengthen tooltip
 * display and load one XAML dictionary. Exit shuts down the WPF dispatcher of the worker pool's UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalvaTia.Common.UI.Converters;
using MelmeTor;
using MelmeTor.Logging;
using CalvaTia.PptApi;
using CalvaTia.UI.Configurators;
using CalvaTia.UI.Models;
using MelmeTor.Threading;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.UI;

namespace CalvaTia.UI
{
  public class UI : Component
  {
    #region Fields

    private List<string> additionalResources;

    #endregion Fields

    #region Constructors

    public UI(Container container)
      : base(container)
    {
      // Entries must be added before Init, which reads them once.
      AdditionalResources = new List<string>();
    }

    #endregion Constructors

    #region Properties

    public List<string> AdditionalResources
    {
      get
      {
        return additionalResources;
      }
      set
      {
        additionalResources = value;
      }
    }

    #endregion Properties

    #region Methods

    public override void Init()
    {
      base.Init();
      InitApplication();
      InitContainer();
      InitAdditionalResources();
      InitThemes();
      InitTooltipService();
      PreloadXaml();
    }

    public override void Exit()
    {
      base.Exit();
      ExitDispatcher();
    }

    public virtual void InitApplication()
    {
      // WPF allows one Application per AppDomain and a second constructor call throws, hence the
      // check.
      if (Utils.IsNull(Application.Current))
      {
        new Application();
      }
      else
      {
        Logger.Debug("[APPLICATION] PPT state already contains an application instance.");
      }

      // Checked again because construction may leave Application.Current null in some hosts.
      if (Utils.IsNull(Application.Current))
      {
        Logger.Debug("[APPLICATION] It seems like the provided PPT version does not support application embedding.");
      }
      else
      {
        // Closing the last window then does not end the application; only an explicit Shutdown
        // does.
        Application.Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
      }
    }

    public virtual void InitContainer()
    {
      SharedResourceDictionary.Container = Container;
      Singleton<StringToIconConverter>.Instance.Container = Container;
    }

    public virtual void InitAdditionalResources()
    {
      foreach (var additionalResource in AdditionalResources)
      {
        // Uri(string) needs an absolute URI; a relative entry throws UriFormatException.
        SharedResourceDictionary.AdditionalResources.Add(new Uri(additionalResource));
      }
    }

    public virtual void InitThemes()
    {
      var patcher = Container.Factory.Create<ColorThemePatcher>(Container);
      patcher.Run();
    }

    public virtual void InitTooltipService()
    {
      // 60000 ms is 60 seconds. WPF allows one metadata override per type, so a second call in the
      // same process throws.
      ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(DependencyObject), new FrameworkPropertyMetadata(60000));
    }

    public virtual void PreloadXaml()
    {
      var rd = new ResourceDictionary();
      // Setting Source loads and parses the XAML at once; the dictionary itself is not kept.
      rd.Source = new Uri("/CalvaTia;component/UI/XAML/ProofingSlideItem.xaml", UriKind.Relative);
    }

    public void ExitDispatcher()
    {
      var pool = Container.ComponentByType<MelmeTor.Threading.WorkerThreadPool>();
      // Only a WpfDispatcher UI thread is shut down; any other kind is left running.
      if (pool.UiThread is WpfDispatcher)
      {
        (pool.UiThread as WpfDispatcher).WorkDispatcher.InvokeShutdown();
      }
    }

    #endregion Methods
  }
}
