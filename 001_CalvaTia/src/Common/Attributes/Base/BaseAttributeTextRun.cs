/*
 * Base for attributes of a text run. It forwards container, value type and read-only flag to
 * BaseAttribute<TextRun>, and installs the singleton converters that describe a single run node
 * and a group of run nodes.
 */
using System;
using CalvaTia.Common.Attributes.Base;
using CalvaTia.Common.Converters;
using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Patterns;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Common.Attributes.Base
{
  using TextRun = CalvaTia.Common.Models.TextRun;
  /// <summary>
  /// Top level attribute of a TextRun.
  /// </summary>
  public abstract class BaseAttributeTextRun : BaseAttribute<TextRun>
  {
    protected BaseAttributeTextRun(Container container, Type type, bool isReadOnly = false)
      : base(container, type, isReadOnly)
    {
      NodeDescriptionConverter = Singleton<ConverterTextRunNode>.Instance;
      GroupDescriptionConverter = Singleton<ConverterTextRunGroupNodeWordCount>.Instance;
    }
  }
}
