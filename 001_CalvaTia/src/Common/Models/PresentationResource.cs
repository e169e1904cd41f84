/*
 * Copies an embedded assembly resource into a temporary file, then gets a presentation for that
 * file's path from an injected cache. The constructor's order matters. Dependencies are resolved
 * first so that Cache is set before LoadPresentation reads it. Next the file is written, and only
 * then is it loaded. Disposal removes the cache entry and then releases the temporary file.
 */
using System;
using System.IO;
using System.Reflection;
using Core = Microsoft.Office.Core;
using Office = Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.IO;
using System.Runtime.InteropServices;
namespace CalvaTia.Common.Models
{
	using Model = MelmeTor.Model;
	public class PresentationResource : Model.Base, IDisposable
	{
		private TmpFileName tmpFile;
		private Office.Presentation presentation;
		private bool disposed;
		private Cache cache;
		public PresentationResource(Model.Container container, string resourceName)
			: this(Assembly.GetExecutingAssembly(), container, resourceName)
		{
		}
		public PresentationResource(_Assembly assembly, Model.Container container, string resourceName)
			: base(container)
		{
			Container.ResolveDependencies(this);
			CopyResource(assembly, resourceName);
			LoadPresentation();
		}
		~PresentationResource()
		{
			Dispose(false);
		}
		private void CopyResource(_Assembly assembly, string resourceName)
		{
			TmpFile = new TmpFileName();
			using (var resourceStream = assembly.GetManifestResourceStream(resourceName)) {
				using (var fileStream = TmpFile.File.OpenWrite()) {
					// Copies from the start of the resource stream, whatever its current position.
					resourceStream.Seek(0L, SeekOrigin.Begin);
					resourceStream.CopyTo(fileStream);
					return;
				}
			}
		}
		private void LoadPresentation()
		{
			SetPresentation(Cache.PresentationCache.Presentation(TmpFile.File.FullName));
		}
		public TmpFileName TmpFile
		{
			get { return tmpFile; }
			set { tmpFile = value; }
		}
		public Office.Presentation Presentation
		{
			get { return presentation; }
		}
		private void SetPresentation(Office.Presentation value)
		{
			presentation = value;
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		protected virtual void Dispose(bool disposing)
		{
			if (!disposed) {
				// Set before releasing, so the cache entry and the temporary file are released at
				// most once; the finalizer path releases neither.
				disposed = true;
				if (disposing) {
					Execute.Call(ReleaseResources);
				}
			}
		}
		[Model.InjectAttribute()]
		public Cache Cache
		{
			get { return cache; }
			set { cache = value; }
		}
		private void ReleaseResources()
		{
			if (Utils.IsNotNull(Presentation)) {
				// The cache is keyed by the temporary file's full path, the same key
				// LoadPresentation used, so this must run while TmpFile is still set.
				Cache.PresentationCache.Remove(TmpFile.File.FullName);
				SetPresentation(null);
			}
			// The file is released after the cache entry, because that entry's key is the file's
			// path.
			if (Utils.IsNotNull(TmpFile)) {
				TmpFile.Dispose();
				TmpFile = null;
			}
		}
	}
}
