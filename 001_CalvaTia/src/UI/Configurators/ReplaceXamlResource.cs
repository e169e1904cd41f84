/*
 * Redirects a XAML resource to another location: when the resource's URI contains the Original
 * path, the whole URI is swapped for one built from Replacement. Both paths come from the
 * constructor. Unconfiguring does nothing, so a redirected resource keeps its new URI. Two
 * instances are equal when both paths match.
 */
using System;
using System.Linq;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using MelmeTor.Serialization.Xml;
using MelmeTor.UI;

namespace CalvaTia.UI.Configurators
{
	/// <summary>
    /// Сервис подмены ресурсов.
    /// </summary>
    public class ReplaceXamlResource : BaseConfigurator<XamlResource>, IEquatable<ReplaceXamlResource>
    {
        #region Конструкторы

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="original">Путь ресурса, который подменяем.</param>
        /// <param name="replacement">Путь ресурса, подвязанный вместо текущего.</param>
        public ReplaceXamlResource(string original, string replacement)
        {
            Original = original;
            Replacement = replacement;
        }

        #endregion

        #region Свойства

		#region Интерфейс IconfiguratorService.

		protected override void ConfigureImpl(Container container, XamlResource resource)
		{
			// This is an ordinal, case-sensitive substring test, so "Themes/Dark.xaml" matches
			// ".../component/Themes/Dark.xaml".
			if (resource.Uri.OriginalString.Contains(Original))
			{
				// The single-string Uri constructor needs an absolute URI and throws
				// UriFormatException on a relative path.
				resource.Uri = new Uri(Replacement);
			}
		}

		/// <summary>
		/// URIs already replaced are not restored here.
		/// </summary>
		protected override void UnconfigureImpl(Container container)
		{
		}

		#endregion

		string original;
		/// <summary>
        /// Путь ресурса, который подменяем.
        /// </summary>
        public string Original { get { return original; } set { original = value; } }

		string replacement;
        /// <summary>
        /// Путь ресурса, подвязанный вместо текущего.
        /// </summary>
		public string Replacement { get { return replacement; } set { replacement = value; } }

        #endregion

        #region Методы

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ReplaceXamlResource);
		}

		/// <summary>
		/// Equality depends only on the Original and Replacement strings.
		/// </summary>
		public bool Equals(ReplaceXamlResource other)
		{
			return Utils.IsNotNull(other)
				&& Utils.AreEqual(Original, other.Original)
				&& Utils.AreEqual(Replacement, other.Replacement);
		}

        #endregion
    }
}
