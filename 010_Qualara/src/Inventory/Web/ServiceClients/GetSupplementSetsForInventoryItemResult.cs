namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Contains all fetched Products of entries and information about the request state.
    /// Indicates success if supplements of all ids could be fetched; Otherwise indicates failure.
    /// If a product id is not found, IsSuccess will be false and ResultCode will be <see cref="GetSupplementsForInventoryItemResultCode.ProductNotFound" /><br />
    /// If no suplements found for product/variant it will be an empty list.
    /// </summary>
    public class GetSupplementSetsForInventoryItemResult
    {
        /// <summary>
        /// False when any ID could not be fetched; ResultCode then says why, for example
        /// ProductNotFound.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Read it together with IsSuccess to tell which failure occurred.
        /// </summary>
        public GetSupplementsForInventoryItemResultCode ResultCode { get; set; }

        /// <summary>
        /// Defaults to empty, so finding no supplements gives an empty list rather than null.
        /// </summary>
        public System.Collections.Generic.IList<ProductSupplementSetModel> SupplementSets { get; set; } = [];
    }
}
