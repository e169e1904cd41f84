/*
 * Keeps opened PowerPoint presentations keyed by file name so callers can reuse them. Entries come
 * from CacheGenerate, which opens a PresentationDisposable on the injected PptApi's Application.
 * Entries can be dropped one at a time or by path prefix.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using CalvaTia.PptApi;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;


namespace CalvaTia.Library.Models
{
    public class PresentationCache : ModelBase
    {
        PptApi.PptApi pptApi;
        Cache<string, PresentationDisposable> cache;

        public PresentationCache(Container container) : base(container)
        {
            Cache = new Cache<string, PresentationDisposable>(CacheGenerate, 3);
            // The cache is built before dependencies are resolved, and CacheGenerate reads PptApi
            // only when it runs, so PptApi has to be set before the first Presentation call.
            container.ResolveDependencies(this);
        }

        public virtual Presentation Presentation(string filename)
        {
            return Cache.Get(filename).Presentation;
        }

        public void Remove(string filename)
        {
            Cache.Remove(filename);
        }

        public virtual void RemoveAll(string path)
        {
            // This is a plain string prefix test, so the path C:\Lib also drops an entry for
            // C:\Library\a.pptx.
            Cache.Remove(filename => filename.StartsWith(path));
        }

        [Inject]
        public PptApi.PptApi PptApi
        {
            get { return pptApi; }
            set { pptApi = value; }
        }

        public Cache<string, PresentationDisposable> Cache
        {
            get { return cache; }
            set { cache = value; }
        }

        PresentationDisposable CacheGenerate(string filename)
        {
            return new PresentationDisposable(PptApi.Application, filename);
        }
    }
}
