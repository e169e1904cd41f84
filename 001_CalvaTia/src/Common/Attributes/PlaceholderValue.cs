/*
 * Declares an empty sealed type whose single instance comes from Singleton.
 */
namespace CalvaTia.Common.Attributes
{
    using MelmeTor.Patterns;
    public sealed class PlaceholderValue : Singleton<PlaceholderValue>
    {
    }
}
