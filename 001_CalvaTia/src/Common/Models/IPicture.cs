using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Marks a shape model that stands for a picture: it has no text of its own to parse.
    /// </summary>
    public interface IPicture : IShape
    {
    }
}
