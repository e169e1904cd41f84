/*
 * Loads embedded manifest resources from a set of assemblies. Every loader goes through Open,
 * which matches names by substring and returns the first hit in assembly order. A short name may
 * therefore pick up a longer resource name that contains it. The image loaders fall back to
 * "invalid_res.png" when loading fails.
 */
namespace MelmeTor.Application.Resources
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Media.Imaging;
	using System.Xml;
	using System.Xml.Linq;
	using MelmeTor.Media.Imaging;
	using MelmeTor.Model;
	using MelmeTor.Patterns;

	public class Resources : Component
	{
		IEnumerable<Assembly> assemblies;

		#region Constructors

		public Resources(Container container, Assembly[] assemblies)
			: base(container)
		{
			Assemblies = assemblies;
		}

		#endregion

		#region Public methods

		public IEnumerable<string> ResourceNames()
		{
			return Assemblies.SelectMany(a => a.GetManifestResourceNames());
		}

		public bool Exists(string name)
		{
			// Uses the same substring match as Open, so a true result means Open finds a stream
			// for that name.
			return ResourceNames().Any(a => a.Contains(name));
		}

		public string LoadString(string name)
		{
			using (Stream s = Open(name))
			using (var reader = new StreamReader(s))
				return reader.ReadToEnd();
		}

		public Bitmap LoadBitmap(string name)
		{
			try
			{
				using (Stream s = Open(name))
				using (var b = new Bitmap(s))
					return new Bitmap(b);
			}
			catch
			{
				Logger.Debug(string.Format("Can't load embedded resource '{0}'.", name));
				// Falls back to a placeholder image; if that is missing too, the error is rethrown.
				if (name == "invalid_res.png")
					throw;
				return LoadBitmap("invalid_res.png");
			}
		}

		public BitmapSource LoadBitmapSource(string name)
		{
			try
			{
				using (Stream s = Open(name))
					return Container.Factory.Create<ImageProcessing>().Load(s);
			}
			catch
			{
				Logger.Debug(string.Format("Can't load embedded resource '{0}'.", name));
				if (name == "invalid_res.png")
					throw;
				return LoadBitmapSource("invalid_res.png");
			}
		}

		public XElement LoadXElement(string name)
		{
			using (Stream s = Open(name))
			using (var reader = new StreamReader(s))
				return XElement.Load(reader);
		}

		public XDocument LoadXML(string name)
		{
			using (Stream s = Open(name))
			using (XmlReader reader = XmlReader.Create(s))
				return XDocument.Load(reader);
		}

		public Stream Open(string name)
		{
			foreach (Assembly asm in Assemblies)
				foreach (string a in asm.GetManifestResourceNames())
					if (a.Contains(name))
						return asm.GetManifestResourceStream(a);

			throw new System.Exception("Can't find embedded resource '" + name);
		}

		#endregion

		#region Public properties

		public IEnumerable<Assembly> Assemblies
		{
			get { return assemblies; }
			set { assemblies = value; }
		}

		#endregion
	}
}
