/*
 * Holds four serialized padding amounts and an optional condition that decides per shape whether
 * the padding applies. A shared all-zero instance is exposed as Neutral.
 */
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Rules
{
  public class Padding
  {
    #region Fields

    /// <summary>
    /// Its setters are public, so a change to this instance is seen by every caller of Neutral.
    /// </summary>
    private static readonly Padding neutral = new Padding();

    #endregion

    #region Properties
    
    [SerializeAttribute(IsMandatory = true)]
    public float Left { get; set; }

    [SerializeAttribute(IsMandatory = true)]
    public float Top { get; set; }

    [SerializeAttribute(IsMandatory = true)]
    public float Right { get; set; }

    [SerializeAttribute(IsMandatory = true)]
    public float Bottom { get; set; }
    
    [SerializeElement]
    public IExpression Condition { get; set; }

    #endregion

    #region Members

    public bool IsApplicable(IShape shape)
    {
      // A null condition means the padding applies to every shape.
      return Utils.IsNull(Condition) || Condition.Evaluate(shape).Result;
    }

    #endregion

    #region Utils

    public static Padding Neutral
    {
      get { return neutral; }
    }

    #endregion
  }
}
