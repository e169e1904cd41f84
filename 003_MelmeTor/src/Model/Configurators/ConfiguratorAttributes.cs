using System;

namespace MelmeTor.Model.Configurators
{
  /// <summary>
  /// Marks a string that is a localization id or a fixed technical text, never a text shown to
  /// the user in the current language: text checks and exports leave it untranslated.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
  public sealed class UntranslatedTextAttribute : Attribute
  {
  }

  /// <summary>
  /// Marks a parameter that the method only reads: it is neither changed nor kept.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter)]
  public sealed class CleanAttribute : Attribute
  {
  }

  /// <summary>
  /// Marks a localized text whose id is one of the keys named by KeyType.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
  public sealed class KeyAttribute : Attribute
  {
    public KeyAttribute(Type keyType)
    {
      KeyType = keyType;
    }

    public Type KeyType { get; private set; }
  }

  /// <summary>
  /// The members of a localized text that make up its key.
  /// </summary>
  public enum KeyFields
  {
    Id = 0
  }

  /// <summary>
  /// Marks a Type parameter that takes only BaseType or types derived from it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
  public sealed class AllowedTypesAttribute : Attribute
  {
    public AllowedTypesAttribute(Type baseType)
    {
      BaseType = baseType;
    }

    public Type BaseType { get; private set; }
  }
}
