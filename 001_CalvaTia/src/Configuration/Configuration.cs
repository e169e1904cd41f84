/*
 * Picks, builds and installs one Configuration component, which is a set of IConfigurator items
 * applied to a Container. InitConfiguration reads a name from the preferences, stores it, and
 * passes it to CreateAndInstall, which builds the instance through ClassLoader and calls Install.
 * Install registers Items with the container's Configurators and runs them, then adds itself to
 * the component tree and saves its type name under the same key; Uninstall reverses these steps
 * and deletes the key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using MelmeTor.Application.Preferences;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using MelmeTor.Application.Resources;
using MelmeTor.Threading;

namespace CalvaTia.Configuration
{
	public class Configuration : Component
	{
	  /// <summary>
	  /// Serves both as the preference key and as the text that Create strips from names.
	  /// </summary>
	  public static string PREFERENCE_CONFIGURATION = "Configuration";

		protected Configuration(Container container) : base(container)
		{
      Items = new List<IConfigurator>();
		}

    public static void InitConfiguration(Container container, AppPreferences preferences)
    {
      var configurationName = LoadConfigurationName(preferences);
      // If both preference sources are empty, the container gets no configuration and the
      // preferences are left untouched.
      if (!string.IsNullOrEmpty(configurationName))
      {
        preferences.Set(PREFERENCE_CONFIGURATION, configurationName);
        CreateAndInstall(container, configurationName);
      }
    }

    public static string LoadConfigurationName(AppPreferences preferences)
    {
      // Built-in preferences win: if they hold "A" and the user's hold "B", the result is "A".
      // Only an empty built-in value falls through to the user's setting.
      var configurationName = AppPreferences.CreatePreferencesBuiltIn().Get(PREFERENCE_CONFIGURATION, string.Empty);
      if (!string.IsNullOrEmpty(configurationName))
        return configurationName;

      return preferences.Get(PREFERENCE_CONFIGURATION, string.Empty);
    }

		public static void CreateAndInstall(Container container, string configurationName)
		{
			Create(container, configurationName).Install(container);
		}

    public static Configuration Create(Container container, string name)
    {
			// Replace removes every occurrence of the key text, so "DemoConfiguration" reaches
			// ClassLoader as "Demo".
			return Singleton<ClassLoader>.Instance.Create<Configuration>(
				name.Replace(PREFERENCE_CONFIGURATION, string.Empty), 
				container);
    }

		public void Install(Container container)
		{
			// If Configure throws, the component is not added and the preference is not saved.
			Configure(container);
			container.Components.AddNode(this);
			container.ComponentByType<AppPreferences>().Set(PREFERENCE_CONFIGURATION, GetType().Name);
		}

    public void Uninstall(Container container)
    {
			var configurators = Container.ComponentByType<MelmeTor.Model.Configurators.Configurators>();
			configurators.Unconfigure();
			configurators.RemoveRange(Items);
      Exit();
      container.Components.RemoveNode(this);
      container.ComponentByType<AppPreferences>().DeleteKey(PREFERENCE_CONFIGURATION);
    }

    public void Configure(Container container)
    {
      var configurators = container.ComponentByType<MelmeTor.Model.Configurators.Configurators>();
      // Items are added before Configure runs so that the run includes them.
      configurators.AddRange(Items);
      configurators.Configure(Container);
    }

    public void Unconfigure(Container container)
    {
			var configurators = container.ComponentByType<MelmeTor.Model.Configurators.Configurators>();
			configurators.RemoveRange(Items);
			configurators.Unconfigure();
    }

    public XElement LoadRibbon<T>()
	  {
      // For a T named Foo, this loads the resource FooRibbon.
      return Resources.LoadXElement(typeof (T).Name + "Ribbon");
	  }

    protected void Delay(Action action)
    {
      // Queues the action on the UI thread of the container's WorkerThreadPool rather than running
      // it inline.
      Container.ComponentByType<WorkerThreadPool>().UiThread.BeginInvoke(action, "Delay");
    }

    public List<IConfigurator> Items { get; set; }

    [Inject]
    public Resources Resources { get; set; }
	}
}
