namespace MelmeTor.Model
{
  public static class ContainerChildExtensions
  {
    /// <summary>
    /// A new container below this one: it shares this container's Factory, and its lookups fall
    /// back to this container.
    /// </summary>
    public static Container CreateChildContainer(this Container parent)
    {
      return new Container(parent);
    }

    /// <summary>
    /// Adds an existing component to the container, where ComponentByType finds it; returns the
    /// container, so the calls chain.
    /// </summary>
    public static Container AddInstance(this Container container, Component instance)
    {
      container.Components.AddNode(instance);
      return container;
    }
  }
}
