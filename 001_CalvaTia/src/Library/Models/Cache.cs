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
            ImageCache = new ImageCache(container);
        }

        public PresentationCache PresentationCache { get; private set; }

        public ImageCache ImageCache { get; private set; }

        /// <summary>
        /// Drops every cached presentation and image whose file lies under the path.
        /// </summary>
        public void RemoveAll(string path)
        {
            PresentationCache.RemoveAll(path);
            ImageCache.RemoveAll(path);
        }
    }
}
