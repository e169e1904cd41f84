using System;

namespace MelmeTor.Model.Configurators
{
  /// <summary>
  /// Adjusts objects of TargetType (and its subtypes) when the Factory creates them.
  /// </summary>
  public interface IConfigurator
  {
    Type TargetType { get; }
    void Configure(Container container, object target);
    void Unconfigure(Container container);
  }
}
