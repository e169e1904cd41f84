/*
 * Orders processor config groups with null entries last and the rest by title, compared
 * case-insensitively under the invariant culture. The tree-node overload treats non-group nodes as
 * null.
 */
using System.Collections.Generic;

using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Model;
using CalvaTia.Proofing.Nodes;


namespace CalvaTia.Proofing.Rules
{
  public class ProcessorConfigGroupComparer : Singleton<ProcessorConfigGroupComparer>, IComparer<TreeNode>, IComparer<ProcessorConfigGroup>
  {
    public int Compare(TreeNode x, TreeNode y)
    {
      return
      Compare(x as ProcessorConfigGroup, y as ProcessorConfigGroup);
    }

    public int Compare(ProcessorConfigGroup x, ProcessorConfigGroup y)
    {
      var result = 0;
    
      // There is no early return here, so both null leaves 0. When x is non-null and the result is
      // still 0, y is non-null too.
      if ( Utils.IsNull(x) || Utils.IsNull(y) ) { result = (Utils.IsNull(x) ? 1 : 0) + (Utils.IsNull(y) ? -1 : 0); }
    
      // A missing title is passed as null, which the StringComparer orders before any title.
      if ( result == 0 && Utils.IsNotNull(x) ) { result = System.StringComparer.InvariantCultureIgnoreCase.Compare(
                                      Utils.IsNotNull(x.Title.Value) ? x.Title.Value.ToString() : null ,
                                      Utils.IsNotNull(y.Title.Value) ? y.Title.Value.ToString() : null ); }
    
      return result;
    }
  }
}
