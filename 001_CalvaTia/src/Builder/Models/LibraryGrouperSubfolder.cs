/*
 * Groups library index entries by the leading segments of their backslash-separated path.
 * CreateGroupingKey builds a LibraryGroupingSubfolder from the first segment as stored and the
 * second segment converted to display text. Icon and Description start empty and can be set
 * afterwards.
 */
using System;
using System.Linq;
using System.Text;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using MelmeTor;
using MelmeTor.Extensions;

namespace CalvaTia.Builder.Models
{
  public class LibraryGrouperSubfolder : ModelBase, ILibraryGrouper
  {
    public LibraryGrouperSubfolder(Container container) : base(container)
    {
      Icon = IconId.Empty;
      Description = LocalizedText.Empty;
    }

    public IconId Icon { get; set; }
    public LocalizedText Description { get; set; }

    public object CreateGroupingKey(IndexEntry entry)
    {
      // For a path A\B\C the key holds A and the display form of B. An empty string is passed as
      // the fallback for a segment the path lacks, so a path with one segment still yields a key.
      var parts = entry.Path.SplitByBackslash();
      return new LibraryGroupingSubfolder(Container, parts.FirstOrDefault(string.Empty), FolderNameToDisplayTextConverter.Convert(parts.SecondOrDefault(string.Empty)));
    }

    public object[] CreateBreadcrumbs(object groupingKey)
    {
      throw new NotImplementedException();
    }

    public FilterBase CreateFilter(object groupingKey)
    {
      throw new NotImplementedException();
    }

    public ItemFilter CreateBreadcrumbFilter(LibraryBreadcrumb breadcrumb)
    {
      throw new NotImplementedException();
    }
  }
}
