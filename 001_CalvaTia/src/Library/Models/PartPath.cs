using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using CalvaTia.PptApi.Extensions;
using CalvaTia.Library.Index;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.IO;
using MelmeTor.Model;
using MelmeTor.Security.Cryptography;

namespace CalvaTia.Library.Models
{
	/// <summary>Path-like data structure combining (part) root, directory, and name data.</summary>
	public partial class PartPath : IEquatable<PartPath>
	{
		/// <summary>Empty part path.</summary>
		public static PartPath EMPTY = new PartPath();

		#region Data
		/// <summary>Normalized path of (part)s database directory.</summary>
		public string Root { get { return root; } private set { root = value; } }
		private string root;

		/// <summary>Normalized directory path within (part)s directory.</summary>
		public string Path { get { return path; } private set { path = value; } }
		private string path;

		/// <summary>Name (without the (part) file extension and dot) of a (part).</summary>
		public string Name { get { return name; } private set { name = value; } }
		private string name;
		#endregion

		#region Constructors & helpers
		#region Constructors
		/// <summary>Default constructor creating an empty path.</summary>
		public PartPath()
		{
			// Use empty strings, not null, so that ID, GetHashCode and Equals work on EMPTY and on
			// partly built instances.
			Root = string.Empty;
			Path = string.Empty;
			Name = string.Empty;
		}

		/// <summary>Constructor from root directory and part file.</summary>
		/// <exception cref="System.ArgumentNullException">One of the arguments is not a valid reference.</exception>
		/// <exception cref="MelmeTor.Exceptions.WrongFileTypeException">Name does not end with .`part.xml` file suffix.</exception>
		/// <exception cref="System.ArgumentException">Part file path does not start with the root directory path.</exception>
		public PartPath(DirectoryInfo root, FileInfo part) : this()
		{
			ThrowUtils.ThrowIfArgNull(root, nameof(root));
			ThrowUtils.ThrowIfArgNull(part, nameof(part));
			// The dot before the suffix must match the one LocateSourceFile appends.
			ThrowUtils.ThrowIfWrongFileType(part.Name, @"." + LibraryPart.FILE_SUFFIX);

			// The prefix check runs on the paths as given, before normalization, and ignores case.
			// A root that only matches after normalizing is rejected here.
			if (!part.FullName.StartsWithIgnoreCase(root.FullName))
				throw new ArgumentException(string.Format(Lang.err_PartPath_WrongRoot, part.FullName, root.FullName));

			// Normalize both sides before any lengths are taken, so the Root length and the file
			// path below are measured in the same form.
			root = root.NormalizeDirectory();
			part = part.NormalizeFile();

			Root = root.FullName;
			Name = part.NameWithoutExtension();
			// Path is the slice between the end of Root and the start of the file name. For a
			// 20-character full name with a 10-character file name and a 6-character Root, it
			// takes 4 characters from index 6. This relies on the normalized Root still being a
			// prefix of the normalized file path.
			Path = part.FullName.Substring(Root.Length, part.FullName.Length - part.Name.Length - Root.Length).NormalizeDirectoryPath();
		}

		/// <summary>Short-hand constructor using the part's directory as root.</summary>
		/// <exception cref="System.ArgumentNullException">One of the arguments is not a valid reference.</exception>
		/// <exception cref="MelmeTor.Exceptions.WrongFileTypeException">Name does not end with .`part.xml` file suffix.</exception>
		public PartPath(FileInfo part) : this(part.Directory.FullName, string.Empty, part.NameWithoutExtension())
		{
			ThrowUtils.ThrowIfArgNull(part, nameof(part));
			ThrowUtils.ThrowIfWrongFileType(part.Name, @"." + LibraryPart.FILE_SUFFIX);
		}

		/// <summary>Constructor padding values from index entry.</summary>
		/// <exception cref="System.ArgumentNullException">One of the arguments is not a valid reference.</exception>
		public PartPath(IndexEntry entry) : this(entry.Root.Pad(), entry.Path.Pad(), entry.File.Pad()) { }

		/// <summary>Lower level constructor from root, directory, and <paramref name="name"/> parts.</summary>
		/// <exception cref="System.ArgumentNullException">One of the arguments is not a valid reference.</exception>
		/// <exception cref="System.ArgumentException"><paramref name="name"/> argument must be value without file suffix.</exception>
		public PartPath(string root, string path, string name) : this()
		{
			ThrowUtils.ThrowIfArgNull(root, nameof(root));
			ThrowUtils.ThrowIfArgNull(path, nameof(path));
			ThrowUtils.ThrowIfArgNull(name, nameof(name));

			// Name must be bare because LocateSourceFile appends the suffix itself; a suffixed
			// name would end up with it twice.
			if (name.EndsWith(@"." + LibraryPart.FILE_SUFFIX))
				throw new ArgumentException(string.Format(Lang.err_PartPath_CombineWithFileSuffix, name, LibraryPart.FILE_SUFFIX));

			// Name is stored without normalization, so its case and spelling carry straight into
			// ID and the hash.
			Root = root.NormalizeDirectoryPath();
			Path = path.NormalizeDirectoryPath();
			Name = name;
		}

		/// <summary>Constructor from a PowerPoint presentation.</summary>
		public PartPath(Container container, Microsoft.Office.Interop.PowerPoint.Presentation presentation) : this(new FileInfo(presentation.UnifiedFullName(container)).ToDifferentExtension(LibraryPart.FILE_SUFFIX)) { }
		#endregion
		#region Helpers
		/// <summary>Computes full part <see cref="ID"/>.</summary>
		public string ID
		{
			get
			{
				var buffer = new System.Text.StringBuilder();

				// A root of "." is left out, so a part built relative to the current directory
				// gets an ID of Path plus Name only.
				if (!string.IsNullOrEmpty(Root) && !Root.Equals(@"."))
					buffer.Append(Root);

				if (!string.IsNullOrEmpty(Path) && !Path.Equals(@"."))
					buffer.Append(Path);

				// The parts are appended with no separator added here, so ID relies on the
				// normalized directory values to keep Path and Name apart.
				buffer.Append(Name);

				return buffer.ToString();
			}
		}

		/// <summary>Computes MD5 hash checksum out of joined <see cref="Root"/>, <see cref="Path"/>, and <see cref="Name"/> in single string</summary>
		/// <remarks><para>Warning! Case sensitive.</para>
		///	<para>If any path changes or part is renamed, the installation folder changes too.</para></remarks>
		public string CalculateIDHash(Container container)
		{
			// MD5 gives 16 bytes, which BitConverter turns into 47 characters such as "AB-CD-…".
			// Removing the dashes leaves a 32-character uppercase hex folder name. Any change to
			// the case of ID gives a different folder.
			using (HashAlgorithm algorithm = container.Factory.Create<HashAlgorithmFactory>(container).CreateMD5Safe())
				return BitConverter.ToString(algorithm.ComputeHash(System.Text.Encoding.UTF8.GetBytes(ID))).Replace(@"-", string.Empty);
		}

		/// <summary>Splits <see cref="Path"/> into assumed namespace or tree.</summary>
		/// <remarks>Removes current-directory entries.</remarks>
		public string[] SplitPath() { return Path.SplitByBackslash().Where(a => !a.Equals(@".")).ToArray(); }

		/// <summary>Helper function to create source <see cref="FileInfo"/>.</summary>
		/// <remarks>Combines <see cref="Root"/>, <see cref="Path"/>, and <see cref="Name"/> properties.</remarks>
		public FileInfo LocateSourceFile() { return new FileInfo(FileUtils.CombineSafe(Root, Path, Name) + @"." + LibraryPart.FILE_SUFFIX); }

		/// <summary>Helper function to create installation <see cref="DirectoryInfo"/>.</summary>
		/// <remarks>Combines <paramref name="partsDir"/> and <see cref="CalculateIDHash(Container)"/> computed on demand path.</remarks>
		public DirectoryInfo LocateInstallDir(Container container, DirectoryInfo partsDir) { return new DirectoryInfo(System.IO.Path.Combine(partsDir.FullName, CalculateIDHash(container))); }

		/// <summary>Helper function to create installation <see cref="FileInfo"/>.</summary>
		/// <remarks>Combines <paramref name="partsDir"/>, <see cref="CalculateIDHash(Container)"/> computed on demand path, and <paramref name="fileName"/>.</remarks>
		public FileInfo LocateInstallFile(Container container, DirectoryInfo partsDir, string fileName) { return new FileInfo(System.IO.Path.Combine(partsDir.FullName, CalculateIDHash(container), fileName)); }
		#endregion
		#endregion

		#region Object & IEquatable<PartPath> overrides
		/// <summary>Ensures readable output.</summary>
		/// <remarks>Output: <see cref="ID">computed ID</see>.</remarks>
		public override string ToString() { return ID; }

		/// <summary>Combined <see cref="string.GetHashCode"/> from <see cref="Root"/>, <see cref="Path"/>, and <see cref="Name"/> values.</summary>
		public override int GetHashCode() { return Utils.SafeGetHashCode(Root) ^ Utils.SafeGetHashCode(Path) ^ Utils.SafeGetHashCode(Name); }

		/// <summary>Unchecked cast to object <see cref="IEquatable{T}.Equals">deep equality</see>.</summary>
		public override bool Equals(object obj) { return Equals(obj as PartPath); }

		/// <summary>Deep comparer.</summary>
		public bool Equals(PartPath other) { return other.IsNotNull() && Root.AreEqual(other.Root) && Path.AreEqual(other.Path) && Name.AreEqual(other.Name); }
		#endregion
	}
}
