/*
 * A serializable tree node tying an attribute type and a localized title to ThemeColorsMapping
 * child nodes. Only the two marked properties are serialized; the container-only constructor
 * leaves both null.
 */
using MelmeTor.Serialization.Xml;
using MelmeTor.Model;
using System;
using MelmeTor.Application.Localization;

namespace CalvaTia.TemplateChanger.Processors
{
  public class ThemeColorsAttributeMapping : TreeNode
  {
    #region Fields

    private Type attributeType;
    private LocalizedText title;

    #endregion Fields

    #region Constructors

    public ThemeColorsAttributeMapping(Container container)
      : base(container)
    {
    }

    public ThemeColorsAttributeMapping(Container container, Type atttributeMapping, params ThemeColorsMapping[] mappings)
      : base(container)
    {
      AttributeType = atttributeMapping;
      // Each mapping becomes a child node of this one.
      AddNodeRange(mappings);
    }

    #endregion Constructors

    #region Properties

    [SerializeAttribute]
    public Type AttributeType
    {
      get
      {
        return attributeType;
      }
      set
      {
        attributeType = value;
      }
    }

    [SerializeAttribute]
    public LocalizedText Title
    {
      get
      {
        return title;
      }
      set
      {
        title = value;
      }
    }

    #endregion Properties
  }
}
