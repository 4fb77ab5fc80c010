namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Represents a request to retrieve barcode information for a collection of products
/// </summary>
public class GetProductsBarCodesRequest : IRequest
{
    /// <summary>
    /// Gets or sets the items list to retrieve barcodes for products
    /// </summary>
    public required IList<GetProductsBarCodesRequestItem> Items { get; set; }
}
