namespace MelmeTor.Model
{
    /// <summary>
    /// Marks the root node of a document tree and gives access to its container.
    /// </summary>
    public interface IDocument
    {
        Container Container { get; }
    }
}
