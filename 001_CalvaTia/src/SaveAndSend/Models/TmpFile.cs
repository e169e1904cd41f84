/*
 * Reserves a file name inside a new temporary directory and registers itself with the container's
 * SaveAndSend component for later disposal; disposing releases the file before its directory.
 */
using MelmeTor;
using System;

namespace CalvaTia.SaveAndSend.Models {
	public class TmpFile : IDisposable {
		private MelmeTor.IO.TmpDir dir;
		private MelmeTor.IO.TmpFileName file;

		public TmpFile(MelmeTor.Model.Container container, string name) {
			// Registration comes before the directory is created, so the component holds this
			// object even if that creation throws.
			container.ComponentByType<SaveAndSend>().AddDisposableItem(this);

			Dir = new MelmeTor.IO.TmpDir();
			File = new MelmeTor.IO.TmpFileName(System.IO.Path.Combine(Dir.Dir.FullName, name));
		}

		public MelmeTor.IO.TmpDir Dir
		{
			get
			{
				return (dir);
			}
			set
			{
				dir = value;
			}
		}
		public MelmeTor.IO.TmpFileName File
		{
			get
			{
				return (file);
			}
			set
			{
				file = value;
			}
		}

		private bool disposed = false;

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
			if (! disposed)
			{
				// Setting the flag first makes repeated Dispose calls do nothing.
				disposed = true;
				if (disposing)
					Execute.Call(() =>
					{
                        // File is disposed before Dir because the file path lies inside that
                        // directory; the null checks cover properties cleared through their
                        // setters.
                        if (File.IsNotNull())
						    File.Dispose();
                        if (Dir.IsNotNull())
						    Dir.Dispose();
					});
            }
        }
    }
}
