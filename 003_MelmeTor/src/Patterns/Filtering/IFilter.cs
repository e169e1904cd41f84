namespace MelmeTor.Patterns.Filtering
{
    /// <summary>
    /// Decides item by item whether an item passes.
    /// </summary>
    public interface IFilter<T>
    {
        bool IsContained(T item);
    }
}
