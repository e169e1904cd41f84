/*
 * Loads bitmaps off the UI thread and keeps them by path in a cache of capacity 512. A hit is
 * answered synchronously. A miss is decoded on a BackgroundWorker and frozen, then cached and
 * passed on in the completion handler. A failed load is dropped silently, and the callback never
 * fires.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;
using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Library.Models
{
    public class ImageCache : ModelBase
    {
        public ImageCache(Container container) : base(container)
        {
            Cache = new Cache<string, BitmapSource>(512);
        }

        public Cache<string, BitmapSource> Cache { get; private set; }

        public void RequestAsync(FileInfo file, Action<BitmapSource> onBitmapReady)
        {
            RequestAsync(file.FullName, onBitmapReady);
        }

        public void RequestAsync(string path, Action<BitmapSource> onBitmapReady)
        {
            // Two requests for the same uncached path each start their own load; the later result
            // overwrites the earlier one in the cache.
            var src = Cache.Get(path);
            if (Utils.IsNotNull(src))
            {
                onBitmapReady(src);
            }
            else
            {
                var bgWorker = new BackgroundWorker();
                bgWorker.DoWork += (sender, args) =>
                    {
                        var src2 = BitmapImageExtensions.CreateImageSource(path);
                        // Freezing makes the bitmap usable outside the worker thread that created
                        // it.
                        src2.Freeze();
                        args.Result = src2;
                    };

                bgWorker.RunWorkerCompleted += (sender, args) =>
                    {
                        var src2 = args.Error == null ? args.Result as BitmapSource : null;
                        if (Utils.IsNotNull(src2))
                        {
                            Cache.Set(path, src2);
                            onBitmapReady(src2);
                        }
                    };

                bgWorker.RunWorkerAsync();
            }
        }

        public virtual void RemoveAll(string path)
        {
            // A plain prefix match, so passing a folder drops every image beneath it. C:\Lib\A
            // also matches C:\Lib\AB\x.png.
            Cache.Remove(a => a.StartsWith(path));
        }
    }
}
