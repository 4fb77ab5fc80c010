namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents reference information about the appendix source.
    /// </summary>
    public class InventoryAppendixSourceModel
    {
        /// <summary>
        /// The external identifier of the source.
        /// </summary>
        public string SourceIdentifier { get; set; }

        /// <summary>
        /// The source type.
        /// </summary>
        public string SourceType { get; set; }
    }
}
