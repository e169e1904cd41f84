/*
 * Routes error messages and windows to the ViewRegistry. Init installs ShowError as
 * Execute.ShowErrorMessageFunc and Exit clears it, so the hook is set only between the two calls.
 * Errors then appear as an ErrorMessageBoxModel shown in a window.
 */
using System;
using CalvaTia.Support.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using MelmeTor.UI.ViewManager;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;

namespace CalvaTia.UiHub
{
  public class UiHub : Component
  {
    #region Fields

    private MessageDisplay display;

    #endregion Fields

    #region Constructors

    public UiHub(Container container)
      : base(container)
    {
      Display = container.Factory.Create<MessageDisplay>(container);
    }

    #endregion Constructors

    #region Properties

    public MessageDisplay Display
    {
      get
      {
        return display;
      }
      private set
      {
        display = value;
      }
    }

    #endregion Properties

    #region Methods

    public override void Init()
    {
      base.Init();
      // The method group binds to the four-argument overload, which matches the hook's signature.
      Execute.ShowErrorMessageFunc = ShowError;
    }

    public override void Exit()
    {
      // The hook is cleared before base exit runs.
      Execute.ShowErrorMessageFunc = null;
      base.Exit();
    }

    public virtual void ShowError(Container container, LocalizedText title, LocalizedText message, Exception ex)
    {
      // The model is created from this component's Container and shown as a separate window.
      Container.ComponentByType<ViewRegistry>().Show(Container.Factory.Create<ErrorMessageBoxModel>(Container, title, message, ex), WindowShowMode.WINDOW);
    }

    public virtual void ShowError(LocalizedText message)
    {
      // Uses the default title and no exception.
      ShowError(Container, ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE, message, null);
    }

    public virtual void ShowWindow(object model, WindowShowMode mode)
    {
      // Shows any model through the registry in the given mode.
      Container.ComponentByType<ViewRegistry>().Show(model, mode);
    }

    #endregion Methods
  }
}
