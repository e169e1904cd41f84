/*
 * Configurator for UI that adds one XAML resource path, built from a configuration name, to the
 * target's AdditionalResources. Unconfigure only writes a debug log entry with the current
 * method's name. Equality and hashing depend only on the Configuration string.
 */
namespace CalvaTia.Configuration.Configurators
{
    using System;
    using CalvaTia.UI;
    using MelmeTor;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    using MelmeTor.Model.Configurators;

    public class AdditionalResourcesConfigurator : BaseConfigurator<UI>, IEquatable<AdditionalResourcesConfigurator>
    {
        public AdditionalResourcesConfigurator(string configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Hash and equality follow this value, so it should not change while the instance is a key
        /// in a hashed collection.
        /// </summary>
        public string Configuration { get; set; }

        protected override void ConfigureImpl(Container container, UI target)
        {
            // The name serves as both the folder and the file prefix: for Configuration "Dark"
            // this adds "/Dark/DarkResources.xaml".
            target.AdditionalResources.Add($"/{Configuration}/{Configuration}Resources.xaml");
        }

        protected override void UnconfigureImpl(Container container)
        {
            Logger.Debug(Utils.CurrentMethod());
        }

        public override int GetHashCode()
        {
            return Configuration.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AdditionalResourcesConfigurator);
        }

        public bool Equals(AdditionalResourcesConfigurator other)
        {
            return other.IsNotNull() && Configuration.AreEqual(other.Configuration);
        }
    }
}
