/*
 * A shared single instance that accepts any object and always evaluates to true, with no fix or
 * undo.
 */
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Processors;
using MelmeTor.Model;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Rules.Expressions
{
  public class NeutralExpression : Singleton<NeutralExpression>, IExpression
  {
    public bool Supports(object obj) => true;

    public EvaluationResult Evaluate(object obj)
    {
      return new EvaluationResult() { Result = true };
    }
  }
}
