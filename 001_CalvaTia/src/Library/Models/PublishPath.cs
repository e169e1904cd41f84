/*
 * Wraps a LibraryPath as a bindable model for a publishing folder, exposing display text, a
 * description, an enabled flag and two folder commands. The constructor creates the DocObj holders
 * first, then subscribes to the library path's State, builds the commands and finally calls
 * Update, so every value is filled before any change arrives. After that, each property change on
 * LibraryPath.State reruns Update, which rewrites all three values from the current path.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using MelmeTor;
using MelmeTor.Application;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Common.Models;
using CalvaTia.Library.Commands;
using CalvaTia.Library.Properties;
using CalvaTia.Library.Index;
using Path = System.IO.Path;
using Container = MelmeTor.Model.Container;


namespace CalvaTia.Library.Models
{
	public class PublishPath : ModelBase
	{
		// ========== ========== ========== ========== ==========
		/// <summary>
		/// The library path for the current path
		/// </summary>
		LibraryPath mLibraryPath;

		/// <summary>
		/// The path
		/// </summary>
		DocObj<RichText> mPath;

		/// <summary>
		/// A description of the path
		/// </summary>
		DocObj<string> mPathDescription;

		/// <summary>
		/// If the path is enabled or not
		/// </summary>
		DocObj<bool> mIsEnabled;

		/// <summary>
		/// A command for opening the path
		/// </summary>
		CommandBase mCommandOpenFolder;

		/// <summary>
		/// A command for choosing the path
		/// </summary>
		CommandBase mCommandChooseFolder;


		// ========== ========== ========== ========== ==========
		public PublishPath(Container container, LibraryPath libraryPath)
			:
			base(container)
		{
			// -- constructors
			// --------------------
			Path = new DocObj<RichText>(container);
			PathDescription = new DocObj<string>(container);
			IsEnabled = new DocObj<bool>(container);


			// -- data/fields
			// --------------------
			LibraryPath = libraryPath;
			// Every property change on the path's State triggers Update, so the text, description
			// and enabled flag follow the library path without being polled.
			LibraryPath.State.PropertyChanged += LibraryPath_PropertyChanged;


			// -- bindings
			// --------------------
			CommandOpenFolder = new CommandShowLibraryPathInExplorer(null, LibraryPath, new LocalizedText(GuidRepository.PUBLISHING_FOLDER), false);
			// The choose command receives the same Path object that Update reads, so a folder
			// picked through it shows up here once the path's State reports the change.
			CommandChooseFolder = new CommandChooseFolder(container, LibraryPath.Path);


			// -- init
			// --------------------
			Update();
		}


		// ==================== ==================== ==================== ==================== ==================== 
		public void Update()
		{
			// With a path, the raw path string becomes both the rich text and the description;
			// without one, two different localized messages are used instead.
			if (LibraryPath.HasPath())
			{
				Path.Value = new RichText(LibraryPath.Path.Value);
				PathDescription.Value = LibraryPath.Path.Value;
			}
			else
			{
				Path.Value = new RichText(new LocalizedText(GuidRepository.PUBLISHING_FOLDER_NOT_CHOSEN).ToString());
				PathDescription.Value = new LocalizedText(GuidRepository.PUBLISHING_FOLDER_INVALID).ToString();
			}

			// This is computed outside the HasPath branch, so enablement depends only on
			// IsOnlineAndNotNested and not on whether a path was chosen.
			IsEnabled.Value = LibraryPath.IsOnlineAndNotNested();
		}



		// ==================== ==================== ==================== ==================== ==================== 
		public LibraryPath LibraryPath
		{
			get { return mLibraryPath; }
			private set { mLibraryPath = value; }
		}


		public DocObj<RichText> Path
		{
			get { return mPath; }
			private set { mPath = value; }
		}

		public DocObj<string> PathDescription
		{
			get { return mPathDescription; }
			private set { mPathDescription = value; }
		}

		public DocObj<bool> IsEnabled
		{
			get { return mIsEnabled; }
			private set { mIsEnabled = value; }
		}


		public CommandBase CommandOpenFolder
		{
			get { return mCommandOpenFolder; }
			private set { mCommandOpenFolder = value; }
		}

		public CommandBase CommandChooseFolder
		{
			get { return mCommandChooseFolder; }
			private set { mCommandChooseFolder = value; }
		}

		// ==================== ==================== ==================== ==================== ====================
		void LibraryPath_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Recomputes every value on any property change, whatever property e names.
			Update();
		}
	}
}
