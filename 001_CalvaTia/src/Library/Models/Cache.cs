using MelmeTor.Model;

namespace CalvaTia.Library.Models
{
    /// <summary>
    /// The library's caches of opened presentations and preview images.
    /// </summary>
    public class Cache : Component
    {
        public Cache(Container container) : base(container)
        {
            PresentationCache = new PresentationCache(container);
        }

        public PresentationCache PresentationCache { get; private set; }

        /// <summary>
        /// Created on first use: its bitmaps are WPF's, which a start that shows no preview need not load.
        /// </summary>
        public ImageCache ImageCache { get { return imageCache ?? (imageCache = new ImageCache(Container)); } }

        private ImageCache imageCache;

        /// <summary>
        /// Drops every cached presentation and image whose file lies under the path.
        /// </summary>
        public void RemoveAll(string path)
        {
            PresentationCache.RemoveAll(path);
            // An image cache not made yet holds no image (and uninstalling a part needs no WPF).
            if (imageCache != null)
                RemoveImages(path);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemoveImages(string path)
        {
            imageCache.RemoveAll(path);
        }
    }
}
