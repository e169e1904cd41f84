namespace CalvaTia.Library.Models
{
    public partial class ContentProvider
    {
        /// <summary>
        /// The name by which the content service knows a provider type.
        /// </summary>
        public static string KeyPerType(ContentProviderType type)
        {
            return type.ToString();
        }
    }
}
