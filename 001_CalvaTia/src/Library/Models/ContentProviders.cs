/*
 * Turns a search string into picture index entries drawn from a web content service. The
 * constructor records whether the PptApi component reports at least VERSION_2016, creates the
 * master enabled preference and adds one ContentProvider child per media type. Search runs only
 * when the master switch is on, at least one child is enabled and the text is longer than two
 * characters. Content then downloads JSON from a URI built from the enabled children's type
 * numbers. The results are sorted by the nested comparer and grouped by Id, and only the first
 * item of each group becomes an IndexEntry, so each Id yields the format that sorts earliest.
 */
namespace CalvaTia.Library.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using CalvaTia.Library.Index;
    using CalvaTia.PptApi;
    using MelmeTor.Extensions;
    using MelmeTor.Logging;
    using MelmeTor.Model;
    using MelmeTor.Patterns;
    using MelmeTor.Serialization.JSON;
    using MelmeTor.Web;
    using Container = MelmeTor.Model.Container;

    /// <summary>
    /// Represents a group of ContentProviders.
    /// </summary>
    public partial class ContentProviders : TreeNode
    {
        /// <summary>
        /// Orders content by Id, then by preferred format.
        /// Unknown formats come last.
        /// </summary>
        public class ContentProviderFormatComparer : Singleton<ContentProviderFormatComparer>, IComparer<ContentDetails>
        {
            /// <summary>
            /// A lower index means a more preferred format. A format not in this list is given
            /// Count() + 1, which is 4, so it sorts after jpeg at index 2.
            /// </summary>
            private static readonly string[] Extensions = { "svg", "png", "jpeg" };

            /// <summary>
            /// Prioritizes ID, then format order.
            /// </summary>
            public int Compare(ContentDetails x, ContentDetails y)
            {
                // Id decides the order first, and format rank only breaks ties between entries
                // with the same Id.
                var compare = x.Id.CompareTo(y.Id);
                if (compare == 0)
                {
                    var xExt = Extensions.IndexOf(x.Format);
                    var yExt = Extensions.IndexOf(y.Format);
                    // Example: x.Format "png" ranks 1 and an unlisted y.Format ranks -1, mapped to
                    // 4, so 1.CompareTo(4) is negative and x sorts first. Two unlisted formats
                    // both get 4 and compare as equal.
                    if (xExt == -1)
                    {
                        xExt = Extensions.Count() + 1;
                    }
                    if (yExt == -1)
                    {
                        yExt = Extensions.Count() + 1;
                    }
                    compare = xExt.CompareTo(yExt);
                }
                return compare;
            }
        }

        /// <summary>
        /// Name of preference.
        /// </summary>
        public static readonly string CONTENT_PROVIDERS_ENABLED = "ContentProvidersEnabled";

        private bool hasSvgSupport;

        private DocObj<bool> isEnabled;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="container"></param>
        public ContentProviders(Container container) : base(container)
        {
            Container = container;
            HasSvgSupport = Container.ComponentByType<PptApi>().PPTVersion >= PPTVersions.VERSION_2016;
            // The master switch defaults to false, so Search returns an empty list until this
            // preference is turned on.
            IsEnabled = DocFactory.CreatePref(container, CONTENT_PROVIDERS_ENABLED, false);
            // These children are what IsValidForContentSearch, UriParams and ConvertContentToType
            // query through ChildrenOfType.
            Children.AddRange(CreateContentProviders());
        }

        /// <summary>
        /// Whether svg files from all ContentProviders are supported.
        /// </summary>
        public bool HasSvgSupport { get { return hasSvgSupport; } private set { hasSvgSupport = value; } }

        /// <summary>
        /// Whether all ContentProviders are Enabled.
        /// </summary>
        public DocObj<bool> IsEnabled { get { return isEnabled; } private set { isEnabled = value; } }

        /// <summary>
        /// Search preferences for Enabled providers.
        /// </summary>
        public virtual IEnumerable<IndexEntry> Search(string searchText)
        {
            var indexEntries = new List<IndexEntry>();
            if (IsValidForContentSearch(searchText))
            {
                // LINQ GroupBy keeps the source order inside each group, so after this sort each
                // group starts with its preferred format. CreateIndexEntry(IGrouping) then keeps
                // only that first element.
                indexEntries.AddRange(Content(searchText).OrderBy(c => c, Singleton<ContentProviderFormatComparer>.Instance)
                    .GroupBy(c => c.Id).Select(CreateIndexEntry));
            }
            return indexEntries;
        }

        /// <summary>
        /// Provides content given a search
        /// </summary>
        public virtual IEnumerable<ContentDetails> Content(string searchText)
        {
            // The search text is escaped before it is inserted into the query template, so spaces
            // and reserved characters stay inside the parameter.
            var jsonContent = Container.Factory.Create<WebManager>().DownloadUtf8(UriParams(Uri.EscapeDataString(searchText)));
            return JSON.Instance.ToObjectArray<ContentDetails>(jsonContent);
        }

        /// <summary>
        /// Creates a picture index entry for the given content.
        /// </summary>
        /// <param name="contentDetails"></param>
        /// <returns></returns>
        public IndexEntry CreateIndexEntry(ContentDetails contentDetails)
        {
            // CustomInfo carries the full details, and the shown thumbnail is only the URL from
            // ThumbnailUrl.
            return new IndexEntry()
            {
                CustomInfo = contentDetails,
                Type = IndexEntryType.Picture,
                Category = ConvertContentToType(contentDetails),
                File = contentDetails.ThumbnailUrl,
                Title = contentDetails.Title,
            };
        }

        private IndexEntry CreateIndexEntry(IGrouping<Guid, ContentDetails> e)
        {
            return CreateIndexEntry(e.First());
        }

        /// <summary>
        /// Creates one content provider for each type of media, skipping the first type.
        /// </summary>
        private ContentProvider[] CreateContentProviders()
        {
            // The first enum value gets no provider, so an enum with N values yields N-1 children.
            return Enum.GetValues(typeof(ContentProviderType)).Cast<ContentProviderType>()
                .SkipFirst().Select(type => new ContentProvider(Container, type)).ToArray();
        }

        private bool IsValidForContentSearch(string searchText)
        {
            if (IsEnabled.Value)
            {
                if (ChildrenOfType<ContentProvider>().Any(i => i.IsEnabled.Value) && !string.IsNullOrEmpty(searchText))
                {
                    // Example: "cat" (3 characters) passes and "ab" fails. Null or empty text is
                    // rejected before Length is read.
                    return searchText.Length > 2;
                }
            }
            return false;
        }

        private string UriParams(string searchText)
        {
            // Each enabled provider contributes its numeric type in quotes, so enabled types 1 and
            // 3 give "1","3".
            var selected = string.Join(",", ChildrenOfType<ContentProvider>().Where(i => i.IsEnabled.Value).Select(i => $"\"{(int)i.Type}\""));
            // The sort keys are wrapped in brackets as an array, and at present there is a single
            // key for LibraryModern.
            var currentSource = string.Format("[{0}]", string.Join(",", FormatSortOrder()));
            return string.Format(Secrets.CONTENT_PROVIDERS_API, searchText, selected, currentSource);
        }

        private IEnumerable<string> FormatSortOrder()
        {
            yield return $"\"{ContentProvider.KeyPerType(ContentProviderType.LibraryModern)}\"";
        }

        /// <summary>
        /// There will always be a match for ContentDetails.ContentType and ContentProviderType.
        /// </summary>
        /// <param name="contentDetails"></param>
        /// <returns></returns>
        private string ConvertContentToType(ContentDetails contentDetails)
        {
            // The content type's name is converted to a ContentProviderType, with
            // ContentProviderType.Default passed as the fallback value.
            var convert = contentDetails.ContentType.ToString().ConvertTo(ContentProviderType.Default, true);
            // First throws when no child has the converted type, and that exception propagates out
            // of Search.
            return ChildrenOfType<ContentProvider>().First(i => i.Type == convert).Title.ToString();
        }
    }
}
