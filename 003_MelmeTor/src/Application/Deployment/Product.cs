namespace MelmeTor.Application.Deployment
{
    /// <summary>
    /// Names a product for paths (app data, registry) and for finding its processes.
    /// </summary>
    public class Product
    {
        public Product(string id, string publisherName, string productName, ReleaseTiers releaseTier)
        {
            Id = id;
            PublisherName = publisherName;
            ProductName = productName;
            ReleaseTier = releaseTier;
        }

        /// <summary>
        /// Identifier of the product in its deployment; may be empty.
        /// </summary>
        public string Id { get; private set; }
        public string PublisherName { get; private set; }
        public string ProductName { get; private set; }
        public ReleaseTiers ReleaseTier { get; private set; }
    }
}
