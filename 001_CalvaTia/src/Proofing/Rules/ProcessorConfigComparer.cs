/*
 * Orders processor configurations for sorting, with null entries last and the rest ranked by
 * warning type, then warning level, then title compared case-insensitively under the invariant
 * culture. The tree-node overload lets it serve as a tree's sorting comparer, as
 * ProcessorConfigGroup uses it.
 */
using System.Collections.Generic;

using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Model;
using CalvaTia.Proofing.Nodes;

namespace CalvaTia.Proofing.Rules
{
  public class ProcessorConfigComparer : Singleton<ProcessorConfigComparer>, IComparer<TreeNode>, IComparer<ProcessorConfig>
  {
    public int Compare(TreeNode x, TreeNode y)
    {
      // Nodes that are not ProcessorConfig become null through the cast, so they sort after every
      // real configuration.
      return
      Compare(x as ProcessorConfig, y as ProcessorConfig);
    }

    public int Compare(ProcessorConfig x, ProcessorConfig y)
    {
      var result = 0;
    
      // Trace: x null and y set gives 1+0=1, so x goes after y; both null gives 1-1=0.
      if ( Utils.IsNull(x) || Utils.IsNull(y) ) { return (Utils.IsNull(x) ? 1 : 0) + (Utils.IsNull(y) ? -1 : 0); }
    
      if ( result == 0 ) { result = Singleton<ComparerWarningType>.Instance.Compare(x.WarningType, y.WarningType); }
      if ( result == 0 ) { result = Singleton<ComparerWarningLevel>.Instance.Compare(x.Level.Value, y.Level.Value); }
      // Null or empty titles compare as string.Empty, so they sort before any titled
      // configuration.
      if ( result == 0 ) { result = System.StringComparer.InvariantCultureIgnoreCase.Compare(
                                      MelmeTor.Application.Localization.LocalizedText.IsNullOrEmpty(x.Title.Value) ? string.Empty : x.Title.Value.ToString() ,
                                      MelmeTor.Application.Localization.LocalizedText.IsNullOrEmpty(y.Title.Value) ? string.Empty : y.Title.Value.ToString() ); }
    
      return result;
    }
  }
}
