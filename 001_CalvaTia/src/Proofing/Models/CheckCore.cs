using CalvaTia.Common.Runtime;
using MelmeTor.Model;
using CalvaTia.WindowManagement.Models;
using CalvaTia.Proofing.Runtime;

namespace CalvaTia.Proofing.Models {

  /// <summary>
  /// Core for checking
  /// </summary>
  public class CheckCore : ProcessingCore {

    /// <summary>
    /// Ctor
    /// </summary>
    public CheckCore(Container container, WindowContext wc)
      : base(container, wc, new CheckJob(container)) {
    }
  }
}
