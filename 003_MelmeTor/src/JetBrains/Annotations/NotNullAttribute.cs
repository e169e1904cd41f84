using System;

namespace MelmeTor.JetBrains.Annotations
{
    /// <summary>
    /// Marks a value that is never null (code-analysis annotation; no effect at run time).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
