using System;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;

namespace CalvaTia.Builder.Models
{
  public class BuilderFilterField : TreeNodeChooser, IEquatable<BuilderFilterField>
    // Иерархический элемент для выбора фильтров (включая различные составные фильтры).
    {
    // Конструктор.
    public BuilderFilterField(Container container, LocalizedText title, LocalizedText description, DocObjChooser<ItemFilter> chooser)
      : base(container, title, description, chooser)
      {
      Container = container;
      }

    // Вернуть экземпляр фильтра выбранного типа.
    public virtual FilterBase CreateFilterImpl()
      {
      // Returns null when no filter kind is chosen; otherwise asks the chosen kind's factory for
      // the filter.
      return ChooserT.Value == DocObjChooser<ItemFilter>.undefined ? null : ChooserT.ValueT.CreateFilterFunc();
      }

    // Выбор (не указывать new здесь, так как в этом и в производных классах он приводит к проблеме с приведением типов).
    public BuilderFilterChooser ChooserT
      {
      get { return Chooser as BuilderFilterChooser; }
      }

    // Переопределить сравнение объектов.
    public override bool Equals(object obj) { return Equals(obj as BuilderFilterField); }
    /// <summary>
    /// Entries match on title and description text alone; the chooser and container are not
    /// compared.
    /// </summary>
    public bool Equals(BuilderFilterField other)
      {
      return Utils.IsNotNull(other) &&
             Utils.AreEqual
               (
                 Title.Value,
                 other.Title.Value
               ) &&
             Utils.AreEqual
               (
                 Description.Value,
                 other.Description.Value
               );
      }

    /// <summary>
    /// Uses the same two values as Equals, so equal entries share a hash. XOR gives the same hash
    /// if title and description swap places, but Equals still tells such entries apart.
    /// </summary>
    public override int GetHashCode()
      {
      return Title.Value.GetHashCode() ^
             Description.Value.GetHashCode();
      }

    }
}
