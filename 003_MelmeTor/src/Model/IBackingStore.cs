namespace MelmeTor.Model
{
    /// <summary>
    /// Where a DocObj keeps its value: memory, preferences, an atomic counter and so on.
    /// </summary>
    public interface IBackingStore<T>
    {
        T Value { get; set; }
        bool IsReadOnly { get; }
    }
}
