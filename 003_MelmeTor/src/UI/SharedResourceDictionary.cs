using System;
using System.Collections.Generic;
using System.Windows;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace MelmeTor.UI
{
    /// <summary>
    /// A resource dictionary whose Source is loaded once per address and then shared by every
    /// dictionary naming it. Before loading, the address goes as a XamlResource through the
    /// configurators of Container, which may point it elsewhere; the additional resources are
    /// merged after it, so they override its entries.
    /// </summary>
    public class SharedResourceDictionary : ResourceDictionary
    {
        static readonly Dictionary<Uri, ResourceDictionary> Loaded = new Dictionary<Uri, ResourceDictionary>();
        static readonly List<Uri> additionalResources = new List<Uri>();

        Uri source;

        public static Container Container { get; set; }

        public static List<Uri> AdditionalResources
        {
            get { return additionalResources; }
        }

        public new Uri Source
        {
            get { return source; }
            set
            {
                var resource = new XamlResource(value);
                var configurators = Container == null ? null : Container.ComponentByType<Configurators>();
                if (configurators != null)
                    configurators.Configure(resource);
                source = resource.Uri;
                MergedDictionaries.Add(Load(source));
                foreach (var uri in AdditionalResources)
                    MergedDictionaries.Add(Load(uri));
            }
        }

        static ResourceDictionary Load(Uri uri)
        {
            lock (Loaded)
            {
                ResourceDictionary dictionary;
                if (!Loaded.TryGetValue(uri, out dictionary))
                {
                    dictionary = new ResourceDictionary { Source = uri };
                    Loaded[uri] = dictionary;
                }
                return dictionary;
            }
        }
    }

    /// <summary>
    /// The address of a XAML resource about to be loaded; configurators may change it.
    /// </summary>
    public class XamlResource
    {
        public XamlResource(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; set; }
    }
}
