/*
 * Turns an icon identifier into a bitmap for WPF bindings, with one shared instance through
 * Singleton. Convert builds its mappings, bitmap cache and icon loader on first use from
 * Container, so Container must be set before the first conversion. The identifier, the loader
 * prefix and a size parsed from the converter parameter are mapped to an icon name. Each name is
 * loaded through Load and then served from the cache.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using CalvaTia.Ribbon.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Resources;

using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Common.UI.Converters
{
	[ValueConversion(typeof(LocalizedText), typeof(BitmapSource))]
	public class StringToIconConverter : Singleton<StringToIconConverter>, IValueConverter
	{
		#region Public Properties
		public IconMappings Mappings { get; set; }
		public IconLoader IconLoader { get; set; }
		public Cache<string, System.Windows.Media.Imaging.BitmapSource> Bitmaps { get; set; }
		public Container Container { get; set; }
		#endregion Public Properties

		#region Public Methods
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (Mappings.IsNull())
			{
				Mappings = IconMappings.Create(Container);
			}
			if (Bitmaps.IsNull())
			{
				Bitmaps = new Cache<string, System.Windows.Media.Imaging.BitmapSource>(Load);
			}
            if (IconLoader.IsNull())
            {
                IconLoader = Container.Factory.Create<IconLoader>(Container);
            }

            System.Windows.Media.Imaging.BitmapSource result = null;
			if (value != null)
			{
				var size = CommandPath.ParseIconSize(parameter);
				var val = (value is IconId ? (value as IconId).Id : value.ToString());
				// A null value, or one whose text equals IconId.Empty, yields null without
				// touching the cache.
				if (val != IconId.Empty.ToString())
				{
					result = Bitmaps[Mappings.IDToIcon(val, IconLoader.Prefix, size)];
				}
			}
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		public virtual System.Windows.Media.Imaging.BitmapSource Load(string icon)
		{
			System.Windows.Media.Imaging.BitmapSource result = null;
			// A load failure is logged and yields null, so a missing icon leaves the image empty
			// instead of breaking the binding.
			try
			{
				result = Container.ComponentByType<MelmeTor.Application.Resources.Resources>().LoadBitmapSource(icon);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			return result;
		}
		#endregion Public Methods
	}
}
