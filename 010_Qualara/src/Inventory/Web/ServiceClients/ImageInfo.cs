namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents image information.
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// Gets or sets the height of the image.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the image kind.
        /// </summary>
        public ImageKind ImageKind { get; set; }

        /// <summary>
        /// Gets or sets the width of the image.
        /// </summary>
        public int Width { get; set; }
    }
}
